/*
 * Holds a named group of tracks in a concurrent string-to-string dictionary; Disc.SubTracks stores
 * these.
 */
using System.Collections.Concurrent;

namespace GARRONOR.Shared.MediaModels;

public class TrackSet
{
    public TrackSet(string name) 
        => Name = name;

    public string Name { get; }
    public ConcurrentDictionary<string, string> Tracks { get; } = new();
}
