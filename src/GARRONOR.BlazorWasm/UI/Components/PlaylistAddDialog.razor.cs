/*
 * Shows a modal where the user adds one track to a playlist, or first creates a new playlist
 * inline. Show stores the track, returns the dialog to list mode and opens the modal.
 * AddToPlaylist then adds that stored track's path to the chosen playlist, so Show must come
 * first. The create form switches on with CreatingNewList and switches off after a successful
 * create.
 */
using Blazored.LocalStorage;
using GARRONOR.BlazorWasm.Models;
using GARRONOR.BlazorWasm.UI.Components.Bases;
using GARRONOR.BlazorWasm.UI.Components.BralenoBootstrap.Modal;

using GARRONOR.BlazorWasm.Utility;

using GARRONOR.Shared.Helpers;

using Microsoft.AspNetCore.Components;




namespace GARRONOR.BlazorWasm.UI.Components
{
    public partial class PlaylistAddDialog : BralenoComponentBase
    {
        private FeTrack PendingAddTrack { get; set; }
        private BralenoBootstrapModal dlgMain { get; set; }
        private bool CreatingNewList { get; set; }
        private string NewListName { get; set; }
        /// <summary>
        /// Adds Bootstrap's is-invalid class when the name is empty or whitespace, which is the
        /// same case in which CreateNewPlaylist does nothing.
        /// </summary>
        private string NewListNameClass=>string.IsNullOrWhiteSpace(NewListName)? "is-invalid form-control" : "form-control";

        public void Show(FeTrack track)
        {
            PendingAddTrack = track;
            // Each opening starts in list mode, so a create form left unfinished last time is
            // hidden.
            CreatingNewList = false;
            StateHasChanged();
            dlgMain.Show();
        }

        private void ShowCreateNewPlaylist()
        {
            CreatingNewList = true;
            NewListName = "New Playlist";
            StateHasChanged();
        }
        

        private void NewPlaylistNameChanged(ChangeEventArgs e)
        {
            // Trimming turns an all-space entry into an empty name, so it is flagged and rejected.
            NewListName = e.Value.ToString().Trim();
            StateHasChanged();
        }

        private void CreateNewPlaylist()
        {
            if(!string.IsNullOrWhiteSpace(NewListName))
            {
                PlaylistHelper.CreateNewPlaylist(NewListName);
                CreatingNewList = false;
                StateHasChanged();
            }
        }

        private void AddToPlaylist(Guid playlistId)
        {
            PlaylistHelper.AddTrackToPlaylist(PendingAddTrack.Path, playlistId);
            StateHasChanged();
        }
    }
}
