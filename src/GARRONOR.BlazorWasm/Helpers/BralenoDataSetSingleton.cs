/*
 * Holds the flat track, track set, disc and library arrays that BralenoDataSetHelper fills; each
 * is null until that fill runs.
 */
using GARRONOR.BlazorWasm.Models;

namespace GARRONOR.BlazorWasm.Helpers;

public class BralenoDataSetSingleton
{
	public FeTrack[] AllTracks { get; set; } = null!;
	public FeTrackSet[] AllTracksSet { get; set; } = null!;
	public FeDisc[] AllDisc { get; set; } = null!;
	public FeLibrary[] AllLibrary { get; set; } = null!;
}
