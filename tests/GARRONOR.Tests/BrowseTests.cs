/*
 * bUnit tests of the browse page and the disc dialog. Each test first awaits TestHost.LoadAsync
 * and then renders the component. The browse tests check which library is chosen and remembered in
 * storage under "CurrentLibraryKey", the catalog playlist links, and the disc cards. The dialog
 * test checks the tabs, the track-set tables, the booklet carousel and the add-to-playlist button,
 * and that a second Show replaces what the first one rendered.
 */
using Bunit;
using GARRONOR.BlazorWasm.UI.Components;
using GARRONOR.BlazorWasm.UI.Views.Default.Browse;

namespace GARRONOR.Tests;

public class BrowseTests
{
    [Fact]
    public async Task BrowseJob_ChoosesAndRemembersTheLibraryAndRendersItsCatalogsAndDiscs()
    {
        using var host = await new TestHost().LoadAsync();

        var view = host.Render<BrowseView>();
        // Storage holds the key JSON-serialized, hence the embedded quotes; on this first render
        // the test expects lib-a to be chosen and stored.
        Assert.Equal("\"lib-a\"", host.Storage.Items["CurrentLibraryKey"]);
        // These are the catalog "play all" links; the space in the set name "AAC_Q1.00 x" must
        // come out as %20.
        Assert.Equal(new[] { "http://localhost/lib_list/lib-a/playlist.m3u8", "http://localhost/lib_list/lib-a/AAC_Q1.00%20x/playlist.m3u8" },
            view.FindAll("a[onclick='return BlockDownloadAndOpenHtmlPage(this)']").Select(a => a.GetAttribute("href")));
        Assert.Contains("Play all track (3)", view.Markup);
        var cards = view.FindComponents<DiscCard>();
        Assert.Equal(2, cards.Count);
        // The first card is the disc that has the AAC set and booklet images, so only it carries
        // the PIC mark; the second disc has no booklet.
        Assert.Contains("Q1 x", cards[0].Markup);
        Assert.Contains("PIC", cards[0].Markup);
        Assert.DoesNotContain("PIC", cards[1].Markup);
        // The cover URL is built from the disc's folder "2021 Don't #1", not its display name
        // "Don't #1", with the space, apostrophe and '#' percent-encoded.
        Assert.Contains("url('http://localhost/cover/lib-a/2021%20Don%27t%20%231/cover.jpg')", cards[0].Markup);

        // A library button reads its name plus its disc count; clicking it switches the view and
        // stores the new key.
        view.FindAll("fieldset button").Single(b => b.TextContent == "Beta (1)").Click();
        Assert.Equal("\"lib-b\"", host.Storage.Items["CurrentLibraryKey"]);
        // lib-b has exactly one disc, so FindComponent can take the single card.
        Assert.Equal("Old Disc", view.FindComponent<DiscCard>().Instance.Disc.Name);

        // A new visit starts on the remembered library.
        Assert.Contains("Beta (1)", host.Render<BrowseView>().Find("button.btn-primary").TextContent);
    }

    [Fact]
    public async Task LibSelector_FilterShowsNoResultOrPicksTheFirstMatchOnSearch()
    {
        using var host = await new TestHost().LoadAsync();
        var view = host.Render<BrowseView>();
        var filter = view.Find("input[type=search]");

        // A filter matching no library leaves one disabled "No result" button rather than an empty
        // list.
        filter.Input("zzz");
        Assert.Equal("No result", view.Find("fieldset button[disabled]").TextContent);

        // "ET" matches "Beta" only if matching ignores case; firing onsearch then picks that first
        // match and stores it.
        filter.Input("ET");
        filter.TriggerEvent("onsearch", EventArgs.Empty);
        Assert.Equal("\"lib-b\"", host.Storage.Items["CurrentLibraryKey"]);
    }

    [Fact]
    public async Task DiscDialogJob_ShowsATabPerSetTheSetTablesAndTheBookletOnlyWhereThereIsOne()
    {
        using var host = await new TestHost().LoadAsync();
        var dialog = host.Render<DiscDialog>();

        // Show runs through InvokeAsync so its StateHasChanged happens on the renderer's
        // dispatcher.
        await dialog.InvokeAsync(() => dialog.Instance.Show(host.Disc("Don't #1")));
        // One tab for Main, one per sub set, and a PIC tab only when the disc has booklet images.
        Assert.Equal(new[] { "Main", "AAC_Q1.00 x", "PIC" }, dialog.FindAll(".nav-link").Select(t => t.TextContent.Trim()));
        var tables = dialog.FindComponents<DiscDialogTrackSetTable>();
        // Two tables, one per track set; the PIC tab holds the carousel, not a table.
        Assert.Equal(2, tables.Count);
        var play = tables[0].Find("tr.table-primary a");
        Assert.Equal(("http://localhost/list/lib-a/2021%20Don%27t%20%231/playlist.m3u8", "_braleno_play_target"),
            (play.GetAttribute("href"), play.GetAttribute("target")));
        // The main set totals 300 s, which shows as "05:00".
        Assert.Contains("05:00", tables[0].Find("tr.table-primary").TextContent);
        var rows = tables[0].FindAll("tr.mouse-hilight");
        Assert.Equal(new[] { "Run", "Walk" }, rows.Select(r => r.QuerySelector("td:nth-child(2) a")!.TextContent));
        // Walk's tag gives 200 s, so its row shows "03:20".
        Assert.Contains("03:20", rows[1].TextContent);
        Assert.Equal(new[] { "http://localhost/bk/lib-a/2021%20Don%27t%20%231/1.jpg", "http://localhost/bk/lib-a/2021%20Don%27t%20%231/2.jpg" },
            dialog.FindAll(".carousel-item img").Select(i => i.GetAttribute("src")));

        // The button on Walk's row raises OnAddToPlaylist; the add dialog must then name that
        // track.
        rows[1].QuerySelector("button")!.Click();
        Assert.Contains("Walk", dialog.FindComponent<PlaylistAddDialog>().Find(".modal-body").TextContent);

        // This disc has only a main set and no booklet, so the earlier tabs and the slider must be
        // gone.
        await dialog.InvokeAsync(() => dialog.Instance.Show(host.Disc("First")));
        Assert.Equal(new[] { "Main" }, dialog.FindAll(".nav-link").Select(t => t.TextContent.Trim()));
        Assert.Empty(dialog.FindComponents<DiscDialogBkSlider>());
    }
}
