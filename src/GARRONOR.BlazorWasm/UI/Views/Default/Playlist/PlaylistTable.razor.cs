/*
 * Code-behind for a Blazor component that shows one playlist entry. The parent passes in the
 * playlist's id and name, its position and the list size. Exporting is handed to a
 * PlaylistExportDialog by id. Edits and deletions go back to the parent through Guid callbacks.
 */
using GARRONOR.BlazorWasm.Models;
using GARRONOR.BlazorWasm.UI.Components.Bases;
using Microsoft.AspNetCore.Components;
using GARRONOR.BlazorWasm.Utility;
using GARRONOR.Shared.Helpers;
using System.ComponentModel.DataAnnotations;
using GARRONOR.BlazorWasm.UI.Components;

namespace GARRONOR.BlazorWasm.UI.Views.Default.Playlist
{
    public partial class PlaylistTable : BralenoComponentBase
    {
        private bool IsExpand;
        private PlaylistExportDialog dlgExport;

        #region Parameters

        [Required]
        [Parameter] public KeyValuePair<Guid, string>? Playlist { get; set; }
        [Required]
        [Parameter] public int ListItemIndex { get; set; }
        [Required]
        [Parameter] public int ListItemCount { get; set; }
        #endregion

        /// <summary>
        /// This only forwards the id, so dlgExport must be set before it runs or the call throws a
        /// NullReferenceException.
        /// </summary>
        private void DownloadPlaylist(Guid playlistId)
        {
            dlgExport.Show(playlistId);
        }
        #region Events
        /// <summary>
        /// Defaulting to Empty makes InvokeAsync do nothing when the parent binds no handler.
        /// </summary>
        [Parameter] public EventCallback<Guid> EditPlaylist { get; set; } = EventCallback<Guid>.Empty;
        [Parameter] public EventCallback<Guid> DeletePlaylist { get; set; } = EventCallback<Guid>.Empty;

        #endregion

    }
}
