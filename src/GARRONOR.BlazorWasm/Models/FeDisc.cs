/*
 * A front-end disc with its library key and reference, and its Bks and TrackSets.
 */
namespace GARRONOR.BlazorWasm.Models;


public class FeDisc
{
    public string? LibKey { get; set; }
    public FeLibrary? Lib { get; set; }

    public string? Key { get; set; }

    public string? Name { get; set; }

    public string? CoverPath { get; set; }

    public FeBk[]? Bks { get; set; }

    public FeTrackSet[]? TrackSets { get; set; }
}
