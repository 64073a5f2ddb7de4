/*
 * Base class for components that receive the JS runtime, API client, data set, local storage,
 * playlist helper and navigation through injection. It collects attributes that match no declared
 * parameter. It also gives each instance a DOM id built from an overridable Prefix and a
 * per-instance Guid. Subclasses extend Prefix with further dotted segments.
 */
using GARRONOR.BlazorWasm.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace GARRONOR.BlazorWasm.UI.Components.Bases;

public class BralenoComponentBase : ComponentBase
{
    [Inject]
    protected IJSRuntime JSRuntime { get; set; } = default!;

    [Inject]
    protected ApiClient ApiClient { get; set; } = default!;

    [Inject]
    protected BralenoDataSetSingleton DataSet { get; set; } = default!;

    [Inject]
    protected LocalStorageHelper LocalStorage { get; set; } = default!;

    [Inject]
    protected PlaylistHelper PlaylistHelper { get; set; } = default!;

    [Inject]
    protected NavigationManager NavigationManager { get; set; } = default!;

    [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object>? InputAttributes { get; set; }

    public ElementReference? Element { get; protected set; }

    /// <summary>
    /// Set once per instance, so ElementId stays the same across renders.
    /// </summary>
    public Guid InstanceId { get; } = Guid.NewGuid();

    protected virtual string Prefix => "braleno";
    /// <summary>
    /// Dots become dashes so the id is usable in the DOM, e.g. "braleno.bootstrap" gives "braleno-bootstrap-"
    /// plus 32 hex digits of InstanceId.
    /// </summary>
    public string ElementId => Prefix.Replace(".", "-") + "-" + InstanceId.ToString("n");
}
