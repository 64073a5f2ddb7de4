/*
 * Holds one disc's name and three concurrent string-keyed maps: Bks and MainTracks map strings to
 * strings, and SubTracks maps names to TrackSet groups.
 */
using System.Collections.Concurrent;

namespace GARRONOR.Shared.MediaModels;
public class Disc
{
    public Disc(string name)
    {
        Name = name;
    }

    public string Name { get; }
    public ConcurrentDictionary<string, string> Bks { get; } = new();
    public ConcurrentDictionary<string, string> MainTracks { get; } = new();
    public ConcurrentDictionary<string, TrackSet> SubTracks { get; } = new();
}
