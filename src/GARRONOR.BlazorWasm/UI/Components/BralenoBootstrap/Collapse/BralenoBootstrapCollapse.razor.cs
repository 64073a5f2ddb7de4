using GARRONOR.BlazorWasm.UI.Components.BralenoBootstrap.Bases;
using Microsoft.AspNetCore.Components;

namespace GARRONOR.BlazorWasm.UI.Components.BralenoBootstrap.Collapse;

/// <summary>
/// Bootstrap 5 collapse driven by window.braleno.bootstrap.collapse; Show and Hide come from the base.
/// </summary>
public partial class BralenoBootstrapCollapse
{
    protected override string Prefix => base.Prefix + ".collapse";

    /// <summary>
    /// Extra classes; "show" starts the content shown.
    /// </summary>
    [Parameter] public string? CssClass { get; set; }

    [Parameter] public RenderFragment? ChildContent { get; set; }
}
