/*
 * Code-behind for a Blazor component that renders one track row of a playlist, taking the playlist
 * id, the track, its index and the total track count from the parent.
 */
using GARRONOR.BlazorWasm.Models;
using GARRONOR.BlazorWasm.UI.Components.Bases;
using GARRONOR.BlazorWasm.UI.Components;
using GARRONOR.Shared.Helpers;
using Microsoft.AspNetCore.Components;
using System.ComponentModel.DataAnnotations;

namespace GARRONOR.BlazorWasm.UI.Views.Default.Playlist
{
    public partial class PlaylistTableItem : BralenoComponentBase
    {
        private DiscDialog dlgDisc;

        #region Parameters
        [Required]
        [Parameter] public Guid PlaylistId { get; set; }

        [Required]
        [Parameter] public int TrackCount { get; set; }

        [Required]
        [Parameter] public int TrackIndex { get; set; }

        /// <summary>
        /// The null! initializer only silences the nullable warning, so the parent must supply a
        /// track before this component renders.
        /// </summary>
        [Required]
        [Parameter] public FeTrack Track { get; set; } = null!;

        #endregion
    }
}
