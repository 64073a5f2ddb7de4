using GARRONOR.BlazorWasm.UI.Components.BralenoBootstrap.Bases;
using Newtonsoft.Json;

namespace GARRONOR.BlazorWasm.UI.Components.BralenoBootstrap.Modal;

/// <summary>
/// Modal options serialized to the JS side; with "keyboard" the Esc key closes the modal.
/// </summary>
public class Options : OptionsBase
{
    private bool keyboard;

    [JsonProperty("keyboard")]
    public bool Keyboard
    {
        get
        {
            return keyboard;
        }
        set
        {
            if (keyboard != value) { _isChanged = true; }
            keyboard = value;
        }
    }
}
