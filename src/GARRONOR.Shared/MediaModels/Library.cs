/*
 * Holds a named collection of Disc objects in a concurrent dictionary keyed by string.
 */
using System.Collections.Concurrent;

namespace GARRONOR.Shared.MediaModels;

public class Library
{
    public Library(string name)
        => Name = name;

    public string Name { get; }
    public ConcurrentDictionary<string, Disc> Discs { get; } = new();
}
