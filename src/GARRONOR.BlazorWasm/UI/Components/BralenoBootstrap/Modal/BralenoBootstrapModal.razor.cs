using GARRONOR.BlazorWasm.UI.Components.BralenoBootstrap.Bases;
using Microsoft.AspNetCore.Components;

namespace GARRONOR.BlazorWasm.UI.Components.BralenoBootstrap.Modal;

/// <summary>
/// Bootstrap 5 modal driven by window.braleno.bootstrap.modal; Show and Hide come from the base.
/// </summary>
public partial class BralenoBootstrapModal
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
