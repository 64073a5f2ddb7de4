/*
 * A track set inside a disc: keys and references to its library and disc, an M3U8 path, its
 * tracks, and byte and duration totals.
 */
namespace GARRONOR.BlazorWasm.Models;

public class FeTrackSet
{
    public string? LibKey { get; set; }
    public FeLibrary? Lib { get; set; }

    public string? DiscKey { get; set; }
    public FeDisc? Disc { get; set; }

    public string? Key { get; set; }

    public string? Name { get; set; }

    public string? M3U8Path { get; set; }

    public FeTrack[]? Tracks { get; set; }

    public long TotalBytes { get; set; }

    public int TotalDuration { get; set; }
}
