namespace GARRONOR.BlazorWasm.UI.Views.Default.Admin;

/// <summary>
/// Asks the server to reload, then loads the app again so the loader waits for the new library.
/// </summary>
public partial class AdminView
{
    private string Password { get; set; } = "";

    /// <summary>
    /// false is Reload, true ReloadFully and null ReloadModules.
    /// </summary>
    private async Task Reload(bool? flag)
    {
        await ApiClient.ReloadBackEnd(Password, flag);
        NavigationManager.NavigateTo("", forceLoad: true);
    }
}
