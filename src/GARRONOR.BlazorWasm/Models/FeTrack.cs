/*
 * A front-end track that holds both keys and object references for its library, disc and track
 * set. GetTitleOrFilename passes the tag title (null when Tag is null) and Name to
 * HumanReadHelper.NullOrEmptyEscape.
 */
using GARRONOR.Shared.Helpers;

namespace GARRONOR.BlazorWasm.Models;

public class FeTrack
{
    public string? LibKey { get; set; }
    public FeLibrary? Lib { get; set; }

    public string? DiscKey { get; set; }
    public FeDisc? Disc { get; set; }

    public string? TrackSetKey { get; set; }
    public FeTrackSet? TrackSet { get; set; }

    public string? Key { get; set; }

    public string? Name { get; set; }

    public string? Path { get; set; }

    public FeMediaTag? Tag { get; set; }

    public string GetTitleOrFilename()
    {
        return HumanReadHelper.NullOrEmptyEscape(Tag?.Title, Name);
    }
}
