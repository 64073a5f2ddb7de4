/*
 * Show stores the given disc, flags the dialog as shown, re-renders, then opens the modal
 * component.
 */
using GARRONOR.BlazorWasm.UI.Components.BralenoBootstrap.Modal;
using GARRONOR.BlazorWasm.Models;

namespace GARRONOR.BlazorWasm.UI.Components;

public partial class DiscDialog
{
    private FeDisc? Disc { get; set; }

    private BralenoBootstrapModal modalDisc { get; set; }
    private PlaylistAddDialog dlgPlaylistAdd { get; set; }

    private bool IsShown { get; set; }

    public void Show(FeDisc disc)
    {
        Disc = disc;
        IsShown = true;
        // The re-render is requested before opening, so the modal can reflect the new disc.
        StateHasChanged();
        
        modalDisc.Show();
    }
}
