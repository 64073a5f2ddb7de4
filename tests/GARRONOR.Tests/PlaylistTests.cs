/*
 * Tests PlaylistHelper and the two views built on it. The helper is checked for creating
 * playlists, moving playlists and tracks, removing by index, and raising Changed. PlaylistView
 * must list, rename, delete and re-render on Changed. PlaylistExportDialog must write M3U8 text
 * and a download link. Create makes a TestHost and playlists without loading the data set, so
 * tests that need track details await LoadAsync themselves.
 */
using Bunit;
using GARRONOR.BlazorWasm.Helpers;
using GARRONOR.BlazorWasm.UI.Components;
using GARRONOR.BlazorWasm.UI.Views.Default.Playlist;

namespace GARRONOR.Tests;

public class PlaylistTests
{
    /// <summary>
    /// Run and Walk are tracks of the loaded data set.
    /// </summary>
    const string Run = "http://localhost/media/lib-a/2021%20Don%27t%20%231/01%20Run.flac";
    const string Walk = "http://localhost/media/lib-a/2021%20Don%27t%20%231/02%20Walk.mp3";
    /// <summary>
    /// Gone matches no track, so it renders as a broken reference.
    /// </summary>
    const string Gone = "http://localhost/media/Gone/Disc/x.flac";

    static (TestHost host, PlaylistHelper playlists, Guid[] ids) Create(params string[] names)
    {
        var host = new TestHost();
        var playlists = host.Get<PlaylistHelper>();
        foreach (var name in names) playlists.CreateNewPlaylist(name);
        // The ids are taken in PlayListLoadSave's key order, which the tests treat as creation
        // order.
        return (host, playlists, playlists.PlayListLoadSave.Keys.ToArray());
    }

    /// <summary>
    /// Reads the first cell of each playlist's header row, i.e. its name.
    /// </summary>
    static string[] Names(IRenderedComponent<PlaylistView> view)
        => view.FindAll("tr.table-primary .text-nowrap:first-child").Select(e => e.TextContent).ToArray();

    [Fact]
    public async Task PlaylistViewJob_ListsInOrderRenamesDeletesAndRendersAgainOnAMove()
    {
        var (host, playlists, ids) = Create("One", "Two", "Three");
        await host.LoadAsync();
        playlists.AddTrackToPlaylist(Run, ids[0]);
        playlists.AddTrackToPlaylist(Gone, ids[0]);
        var view = host.Render<PlaylistView>();
        Assert.Equal(new[] { "One", "Two", "Three" }, Names(view));

        // Clicking a playlist's header cell expands its tracks.
        view.FindAll("tr.table-primary td")[0].Click();
        Assert.Equal("Run", view.Find("tbody tr.mouse-hilight .w-100 .text-nowrap").TextContent);
        Assert.Contains("- broken reference -", view.Markup);
        // The unknown path is shown as its segments after /media/.
        Assert.Equal(new[] { "Gone", "Disc", "x.flac" }, view.FindAll("span.rounded").Select(s => s.TextContent));

        // The first Down button belongs to One and swaps it with Two.
        view.FindAll("button").First(b => b.TextContent.Contains("Down")).Click();
        Assert.Equal(new[] { "Two", "One", "Three" }, Names(view));

        // The prompt is answered only when its default is "One"; the answer " Renamed " must be
        // stored trimmed. Index 1 is used because One is now second.
        host.JSInterop.Setup<string?>("prompt", i => i.Arguments[1] as string == "One").SetResult(" Renamed ");
        view.FindAll(".bi-pencil-square")[1].ParentElement!.Click();
        Assert.Equal(new[] { "Two", "Renamed", "Three" }, Names(view));
        // A blank answer keeps the old name.
        host.JSInterop.Setup<string?>("prompt", i => i.Arguments[1] as string == "Two").SetResult("  ");
        view.FindAll(".bi-pencil-square")[0].ParentElement!.Click();
        Assert.Equal("Two", Names(view)[0]);

        // Declining the confirm keeps Three. Accepting the next one deletes Renamed, which also
        // removes its "playlist-{id}" storage entry.
        host.JSInterop.Setup<bool>("confirm", i => (i.Arguments[0] as string)!.Contains("Three")).SetResult(false);
        view.FindAll(".bi-trash")[2].ParentElement!.Click();
        host.JSInterop.Setup<bool>("confirm", i => (i.Arguments[0] as string)!.Contains("Renamed")).SetResult(true);
        view.FindAll(".bi-trash")[1].ParentElement!.Click();
        Assert.Equal(new[] { "Two", "Three" }, Names(view));
        Assert.DoesNotContain($"playlist-{ids[0]}", host.Storage.Items.Keys);

        // These deletions bypass the view, so the message can only appear through the Changed
        // subscription.
        playlists.DeletePlaylist(ids[1]);
        playlists.DeletePlaylist(ids[2]);
        Assert.Contains("No playlist created", view.Markup);
        host.Dispose();
    }

    [Fact]
    public async Task PlaylistTableItem_RemovesTheTrackAtItsIndex()
    {
        var (host, playlists, ids) = Create("One");
        await host.LoadAsync();
        foreach (var p in new[] { Run, Walk, Run }) playlists.AddTrackToPlaylist(p, ids[0]);
        var view = host.Render<PlaylistView>();
        view.FindAll("tr.table-primary td")[0].Click();

        // The third button removes the second Run at index 2, not the first Run with the same
        // path. This is why removal takes an index.
        view.FindAll("button").Where(b => b.TextContent == "Confirm Remove").ElementAt(2).Click();
        Assert.Equal(new[] { Run, Walk }, playlists[ids[0]]);
        Assert.Equal(2, view.FindAll("tr.mouse-hilight").Count);
        host.Dispose();
    }

    [Fact]
    public async Task ExportDialog_WritesTheHeaderThenExtinfForKnownTracksAndEveryPath()
    {
        var (host, playlists, ids) = Create("Mix");
        await host.LoadAsync();
        // The third path is a known track with no tag.
        foreach (var p in new[] { Walk, Gone, "http://localhost/media/lib-b/2020%20Old/02%20b.mp3" }) playlists.AddTrackToPlaylist(p, ids[0]);
        var dialog = host.Render<PlaylistExportDialog>();

        await dialog.InvokeAsync(() => dialog.Instance.Show(ids[0]));
        // Walk gets "#EXTINF:200,Ann - Walk". Gone gets no #EXTINF line because no track matches.
        // The untagged track gets -1, an empty artist and its file name as title. Every path is
        // still written.
        var text = $"#EXTM3U\n#EXTENC: UTF-8\n#EXTINF:200,Ann - Walk\n{Walk}\n{Gone}\n#EXTINF:-1, - 02 b.mp3\nhttp://localhost/media/lib-b/2020%20Old/02%20b.mp3\n";
        Assert.Equal(text, dialog.Find("pre").TextContent.ReplaceLineEndings("\n"));
        Assert.Equal("Mix", dialog.Find(".modal-title").TextContent);
        var link = dialog.Find("a[download]");
        Assert.Equal("Mix.m3u8", link.GetAttribute("download"));
        // The download link is a data: URL carrying the same text percent-encoded, named after the
        // playlist.
        Assert.Equal(text, Uri.UnescapeDataString(link.GetAttribute("href")!["data:audio/x-mpegurl;charset=utf-8,".Length..]).ReplaceLineEndings("\n"));
        host.Dispose();
    }

    [Fact]
    public void PlaylistHelper_MovesStopAtBothEnds()
    {
        var (host, playlists, ids) = Create("A", "B", "C", "D");
        // Moving the first playlist up or the last one down changes nothing. MoveUp(2) then swaps
        // C with B, and MoveDown(0) swaps A with C.
        playlists.ListMoveUp(0);
        playlists.ListMoveDown(3);
        Assert.Equal(new[] { "A", "B", "C", "D" }, playlists.PlayListLoadSave.Values);
        playlists.ListMoveUp(2);
        Assert.Equal(new[] { "A", "C", "B", "D" }, playlists.PlayListLoadSave.Values);
        playlists.ListMoveDown(0);
        Assert.Equal(new[] { "C", "A", "B", "D" }, playlists.PlayListLoadSave.Values);

        foreach (var p in new[] { "1", "2", "3" }) playlists.AddTrackToPlaylist(p, ids[0]);
        playlists.TrackMoveUp(ids[0], 0);
        playlists.TrackMoveDown(ids[0], 2);
        Assert.Equal(new[] { "1", "2", "3" }, playlists[ids[0]]);
        // 1,2,3 → down(0) → 2,1,3 → up(2) → 2,3,1.
        playlists.TrackMoveDown(ids[0], 0);
        playlists.TrackMoveUp(ids[0], 2);
        Assert.Equal(new[] { "2", "3", "1" }, playlists[ids[0]]);
        host.Dispose();
    }

    [Fact]
    public void PlaylistHelper_RemovesOnlyWhenThePathAtTheIndexMatches()
    {
        var (host, playlists, ids) = Create("A");
        foreach (var p in new[] { "1", "2" }) playlists.AddTrackToPlaylist(p, ids[0]);
        var changes = 0;
        playlists.Changed += () => changes++;

        // A mismatched path at index 0 and an out-of-range index 5 both remove nothing, yet
        // changes reaches 3, so Changed fires on every call.
        playlists.RemoveTrackInPlaylist(ids[0], 0, "2");
        playlists.RemoveTrackInPlaylist(ids[0], 5, "1");
        Assert.Equal(new[] { "1", "2" }, playlists[ids[0]]);
        playlists.RemoveTrackInPlaylist(ids[0], 1, "2");
        Assert.Equal(new[] { "1" }, playlists[ids[0]]);
        Assert.Equal(3, changes);
        host.Dispose();
    }
}
