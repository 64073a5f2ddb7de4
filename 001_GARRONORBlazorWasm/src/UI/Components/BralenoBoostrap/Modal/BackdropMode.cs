namespace GARRONOR.BlazorWasm.UI.Components.BralenoBoostrap.Modal;

/// <summary>
/// On, Off and Static select the modal backdrop behaviour.
/// </summary>
public enum BackdropMode
{
	On,
	Off,
	Static,
}
