/*
 * Lists the backdrop modes a modal can use: On, Off, Static.
 */
namespace GARRONOR.BlazorWasm.UI.Components.BralenoBootstrap.Modal;

public enum BackdropMode
{
	On,
	Off,
	Static,
}
