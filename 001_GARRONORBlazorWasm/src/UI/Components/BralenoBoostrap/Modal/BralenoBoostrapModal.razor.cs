using GARRONOR.BlazorWasm.UI.Components.BralenoBoostrap.Bases;
using Microsoft.AspNetCore.Components;

namespace GARRONOR.BlazorWasm.UI.Components.BralenoBoostrap.Modal;

/// <summary>
/// Bootstrap 5 modal driven by window.braleno.boostrap.modal; Show and Hide come from the base.
/// </summary>
public partial class BralenoBoostrapModal
{
    protected override string Prefix => base.Prefix + ".modal";

    /// <summary>
    /// Extra classes of the dialog, such as its size (modal-xl).
    /// </summary>
    [Parameter] public string? CssClass { get; set; }

    /// <summary>
    /// When true, the Esc key closes the modal.
    /// </summary>
    [Parameter] public bool Keyboard { get; set; }

    [Parameter] public RenderFragment? Title { get; set; }
    [Parameter] public RenderFragment? Body { get; set; }
    [Parameter] public RenderFragment? Footer { get; set; }

    protected override void OnParametersSet()
    {
        _options.Keyboard = Keyboard;
    }
}
