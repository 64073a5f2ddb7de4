/*
 * Drives the search view and the add-to-playlist dialog through bUnit, over the data set that
 * TestHost loads from the fake server. Each test loads the data set, acts on the rendered markup,
 * and then checks the visible result line, the row count, local storage or the playlist helper.
 * Searches finish asynchronously, so after each input the search test waits in WaitForResult. That
 * wait ends only when no stop button is showing and the expected text and rows are present.
 */
using Bunit;
using GARRONOR.BlazorWasm.Helpers;
using GARRONOR.BlazorWasm.UI.Components;
using GARRONOR.BlazorWasm.UI.Views.Default.Search;

namespace GARRONOR.Tests;

public class SearchTests
{
    /// <summary>
    /// Reads the summary line, which is the first .mb-3 element inside a fieldset, such as "Result
    /// for RUN on Main limit 20 of 1".
    /// </summary>
    static string Result(IRenderedComponent<SearchView> view) => view.Find("fieldset .mb-3").TextContent;

    /// <summary>Waits until no search is running and the last one drew this line and row count.</summary>
    static void WaitForResult(IRenderedComponent<SearchView> view, string text, int rows) => view.WaitForAssertion(() =>
    {
        // A visible Stop search button means a search is still running, so the line and rows below
        // may still come from an older run.
        Assert.DoesNotContain(view.FindAll("button"), b => b.TextContent == "Stop search");
        Assert.Equal(text, Result(view));
        Assert.Equal(rows, view.FindAll("tr.mouse-hilight").Count);
    });

    [Fact]
    public async Task SearchJob_FiltersByExpressionAndSetAndFlagsMoreThanTwiceTheLimit()
    {
        using var host = await new TestHost().LoadAsync();
        // Stored before rendering so the view starts with a limit of 2; MemoryStorage keeps it as
        // the JSON text 2.
        host.Storage.SetItem("searchLimitCount", 2);
        var view = host.Render<SearchView>();
        var search = view.Find("input[type=search]");
        // Five main tracks exist (two in Old Disc, one in First, two in Don't #1), but with a
        // limit of 2 the line is expected to read 4+ rather than the exact count.
        WaitForResult(view, "Result for <NONE> on Main limit 2 of 4+", 2);

        search.Input("");
        await view.FindAll("button").Single(b => b.TextContent == "Search").ClickAsync(new());
        WaitForResult(view, "Result for <NONE> on Main limit 2 of 4+", 2);

        // With the 20 limit nothing is cut off, so all five main tracks show and the count is
        // exact.
        await view.Find("#limit-count-20").ChangeAsync(20);
        WaitForResult(view, "Result for <NONE> on Main limit 20 of 5", 5);
        // Disc rows are expected in alphabetical order of disc name, which differs from both the
        // JSON order and the year order of the folders.
        Assert.Equal(new[] { "Don't #1", "First", "Old Disc" }, view.FindAll("tr.table-primary .text-nowrap:first-child").Select(e => e.TextContent));

        // The expression is expected trimmed and matched without regard to case, so only the Run
        // track matches and its title appears in the text-danger span.
        search.Input(" RUN ");
        await search.TriggerEventAsync("onsearch", EventArgs.Empty);
        WaitForResult(view, "Result for RUN on Main limit 20 of 1", 1);
        Assert.Equal("Run", view.Find("span.text-danger").TextContent);
        // The link is the track path percent-encoded: the space, apostrophe and # in the folder
        // name become %20, %27 and %23.
        Assert.Equal("http://localhost/media/lib-a/2021%20Don%27t%20%231/01%20Run.flac", view.Find("tr.mouse-hilight a").GetAttribute("href"));

        // Choosing the sub-track set searches that set instead, so the link now points at the .m4a
        // file.
        await view.Find("#stk-1").ChangeAsync("AAC_Q1.00 x");
        WaitForResult(view, "Result for RUN on AAC_Q1.00 x limit 20 of 1", 1);
        Assert.Contains("01%20Run.m4a", view.Find("tr.mouse-hilight a").GetAttribute("href"));
        // Both choices are stored through SetItem as JSON strings, hence the quotes.
        Assert.Equal(("\"RUN\"", "\"AAC_Q1.00 x\""), (host.Storage.Items["searchExpression"], host.Storage.Items["searchTrackSetKey"]));

        // Coming back to the view shows the last result without searching again.
        await view.Find(".bi-window-stack").ParentElement!.ClickAsync(new());
        Assert.Contains("Don't #1", view.FindComponent<DiscDialog>().Find(".modal-title").TextContent);
        Assert.Equal("Result for RUN on AAC_Q1.00 x limit 20 of 1", Result(host.Render<SearchView>()));
    }

    [Fact]
    public async Task AddToPlaylistJob_RefusesABlankNameThenCreatesAddsAndCountsDuplicates()
    {
        using var host = await new TestHost().LoadAsync();
        var dialog = host.Render<PlaylistAddDialog>();
        // Show re-renders the dialog, so it is called through InvokeAsync; the path is given
        // encoded, as TestHost.Track expects.
        await dialog.InvokeAsync(() => dialog.Instance.Show(host.Track("lib-a/2021%20Don%27t%20%231/01%20Run.flac")));
        Assert.Contains("No playlist created", dialog.Markup);

        dialog.FindAll("button").Single(b => b.TextContent.Contains("Create New playlist")).Click();
        // A whitespace-only name counts as blank: the warning shows, Create adds nothing, and the
        // input stays open.
        dialog.Find("input").Input("   ");
        Assert.Equal("Please enter new playlist name", dialog.Find("label.text-warning").TextContent);
        dialog.FindAll("button").Single(b => b.TextContent.Trim() == "Create").Click();
        Assert.Empty(host.Get<PlaylistHelper>().PlayListLoadSave);
        Assert.NotNull(dialog.Find("input"));

        dialog.Find("input").Input(" Mine ");
        dialog.FindAll("button").Single(b => b.TextContent.Trim() == "Create").Click();
        // The stored name is expected trimmed, and the input closes once the playlist exists.
        Assert.Equal("Mine", Assert.Single(host.Get<PlaylistHelper>().PlayListLoadSave).Value);
        Assert.Empty(dialog.FindAll("input"));

        var row = () => dialog.Find("tbody tr").TextContent;
        dialog.Find("tbody .bi-folder-plus").ParentElement!.Click();
        Assert.Contains("Exist", row());
        Assert.Contains("(1)", row());
        // Adding the same track again is still done but is flagged as a duplicate. The time 03:20
        // is twice the 100-second duration that TagDict gives Run.flac.
        dialog.Find("tbody .bi-folder-plus").ParentElement!.Click();
        Assert.Contains("Dup x 2", row());
        Assert.Contains("(2)", row());
        Assert.Contains("03:20", row());
    }
}
