using GARRONOR.BlazorWasm.Helpers;
using GARRONOR.BlazorWasm.UI.Components;
using Microsoft.AspNetCore.Components;

namespace GARRONOR.BlazorWasm.UI;

/// <summary>
/// Navbar and page; until the data set is loaded, the loader in place of the page.
/// </summary>
public partial class MainLayout
{
    [Inject]
    private BralenoDataSetHelper DataSetHelper { get; set; } = default!;

    [Parameter] public RenderFragment? Body { get; set; }

    private ProgressBar pbFileSet = null!;
    private ProgressBar pbTags = null!;
    private ProgressBar pbParse = null!;

    /// <summary>
    /// Waits while the server says it is loading, then builds the data set: bar 0 for the file
    /// set, 1 for tags, 2 for parsing.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!firstRender || DataSet.AllLibrary is not null) return;
        while (await ApiClient.GetProgressAsync() is { IsLoading: true } sp)
        {
            await pbTags.SetProgress(sp.LoadedTags / (float)Math.Max(sp.TotalTrackCount, 1), $"Server loading tags {sp.LoadedTags}/{sp.TotalTrackCount}...", true);
            await Task.Delay(1000);
        }
        await DataSetHelper.InitFeModulesAsync(new[] { pbFileSet, pbTags, pbParse });
        StateHasChanged();
    }
}
