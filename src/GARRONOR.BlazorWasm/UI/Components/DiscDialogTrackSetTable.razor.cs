using GARRONOR.BlazorWasm.Models;
using Microsoft.AspNetCore.Components;
using System.ComponentModel.DataAnnotations;

namespace GARRONOR.BlazorWasm.UI.Components;

/// <summary>
/// One track set of a disc: a row that plays the whole set, then a row per track.
/// </summary>
public partial class DiscDialogTrackSetTable
{
    [Parameter, Required]
    public FeTrackSet? TrackSet { get; set; }

    /// <summary>
    /// Called with the track whose folder-plus button was clicked.
    /// </summary>
    [Parameter]
    public EventCallback<FeTrack> OnAddToPlaylist { get; set; }
}
