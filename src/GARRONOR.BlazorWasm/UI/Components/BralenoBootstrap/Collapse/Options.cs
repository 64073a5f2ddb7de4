/*
 * Collapse options serialized as "toggle". The setter raises the change flag only when the value
 * differs, so setting the same value causes no sync.
 */
using GARRONOR.BlazorWasm.UI.Components.BralenoBootstrap.Bases;
using Newtonsoft.Json;

namespace GARRONOR.BlazorWasm.UI.Components.BralenoBootstrap.Collapse;

public class Options : OptionsBase
{
    private bool toggle;

    [JsonProperty("toggle")]
    public bool Toggle
    {
        get
        {
            return toggle;
        }
        set
        {
            if (toggle != value) { _isChanged = true; }
            toggle = value;
        }
    }
}
