using GARRONOR.BlazorWasm.UI.Components.Bases;

namespace GARRONOR.BlazorWasm.UI.Views;

/// <summary>
/// Base of the routed views.
/// </summary>
public class ViewBase : BralenoComponentBase
{
}
