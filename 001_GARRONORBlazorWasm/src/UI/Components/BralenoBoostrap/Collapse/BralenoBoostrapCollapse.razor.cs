using GARRONOR.BlazorWasm.UI.Components.BralenoBoostrap.Bases;
using Microsoft.AspNetCore.Components;

namespace GARRONOR.BlazorWasm.UI.Components.BralenoBoostrap.Collapse;

/// <summary>
/// Bootstrap 5 collapse driven by window.braleno.boostrap.collapse; Show and Hide come from the base.
/// </summary>
public partial class BralenoBoostrapCollapse
{
    protected override string Prefix => base.Prefix + ".collapse";

    /// <summary>
    /// Extra classes; "show" starts the content shown.
    /// </summary>
    [Parameter] public string? CssClass { get; set; }

    [Parameter] public RenderFragment? ChildContent { get; set; }
}
