/*
 * Links a component to JavaScript functions named under Prefix, here "braleno.bootstrap". After
 * the first render it calls Prefix.init with the element id, the options serialized by Newtonsoft,
 * and a .NET reference for callbacks. After a later render it calls Prefix.sync, but only if the
 * options report a change. The change flag is cleared after either call. DisposeAsync calls
 * Prefix.dispose before releasing the reference.
 */
using GARRONOR.BlazorWasm.UI.Components.Bases;
using Microsoft.JSInterop;
using Newtonsoft.Json;

namespace GARRONOR.BlazorWasm.UI.Components.BralenoBootstrap.Bases;

public class BralenoBootstrapComponentBase<T, TOptions> : BralenoComponentBase, IAsyncDisposable where T : class
                                            where TOptions : OptionsBase, new()
{
    protected DotNetObjectReference<BralenoBootstrapComponentBase<T, TOptions>> dotNetRef { get; private set; }
    protected TOptions _options = new();
    public BralenoBootstrapComponentBase() : base()
    {
        // Created in the constructor, so the same reference exists before the first render and is
        // passed to every JS call.
        dotNetRef = DotNetObjectReference.Create(this);
    }

    protected override string Prefix => base.Prefix + ".bootstrap";

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await JSRuntime.InvokeVoidAsync($"{Prefix}.init", ElementId, JsonConvert.SerializeObject(_options), dotNetRef);
            _options.ResetChanged();
        }
        else if (_options.CheckIsChanged())
        {
            await JSRuntime.InvokeVoidAsync($"{Prefix}.sync", ElementId, JsonConvert.SerializeObject(_options), dotNetRef);
            _options.ResetChanged();
        }
    }

    public virtual async ValueTask DisposeAsync()
    {
        await JSRuntime.InvokeVoidAsync($"{Prefix}.dispose", ElementId, dotNetRef);
        dotNetRef.Dispose();
    }
}
