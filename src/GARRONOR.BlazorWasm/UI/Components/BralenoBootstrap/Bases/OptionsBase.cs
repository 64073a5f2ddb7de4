/*
 * A change flag for options: subclass setters raise it, and ResetChanged clears it.
 */
namespace GARRONOR.BlazorWasm.UI.Components.BralenoBootstrap.Bases;

public class OptionsBase
{
    protected bool _isChanged = false;

    public bool CheckIsChanged()
    {
        return _isChanged;
    }

    public void ResetChanged()
    {
        _isChanged = false;
    }
}
