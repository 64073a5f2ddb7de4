/*
 * Adds show and hide to the bootstrap base. Show and Hide call Prefix.show and Prefix.hide without
 * awaiting them. JS reports back through the "OnShown" and "OnHidden" invokable names, which
 * forward to the matching EventCallback parameters.
 */
using GARRONOR.BlazorWasm.UI.Components.Bases;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Newtonsoft.Json;

namespace GARRONOR.BlazorWasm.UI.Components.BralenoBootstrap.Bases;

public class BralenoBootstrapContainerComponentBase<T, TOptions> : BralenoBootstrapComponentBase<T, TOptions> where T : class
                                            where TOptions : OptionsBase, new()
{
    [Parameter] public EventCallback OnShown { get; set; } = EventCallback.Empty;
    [Parameter] public EventCallback OnHidden { get; set; } = EventCallback.Empty;

    public void Hide()
    {
        JSRuntime.InvokeVoidAsync($"{Prefix}.hide", ElementId, dotNetRef);
    }

    public void Show()
    {
        JSRuntime.InvokeVoidAsync($"{Prefix}.show", ElementId, dotNetRef);
    }

    /// <summary>
    /// JS must call the name given in the attribute, not the C# method name.
    /// </summary>
    [JSInvokable("OnShown")]
    public virtual void JsCallbackOnShown()
    {
        OnShown.InvokeAsync();
    }

    [JSInvokable("OnHidden")]
    public virtual void JsCallbackOnHidden()
    {
        OnHidden.InvokeAsync();
    }
}
