/*
 * Tests the loading path from the host's Server documents to the data set. The App shows three
 * progress bars while polled progress says the server is loading, then the browse view. The data
 * set must join tags onto tracks, order libraries, discs and sets, build escaped URLs and sum
 * catalog totals. ApiClient must reject documents of the wrong JSON shape.
 */
using Bunit;
using GARRONOR.BlazorWasm;
using GARRONOR.BlazorWasm.Helpers;
using GARRONOR.BlazorWasm.UI.Views.Default.Browse;
using Newtonsoft.Json;

namespace GARRONOR.Tests;

public class LoadTests
{
    [Fact]
    public void LoadJob_ShowsTheLoaderWhileTheServerLoadsThenTheBrowseView()
    {
        using var host = new TestHost();
        // The queue is cleared so that only these two answers are polled. The first, loading 2/6,
        // sets the tags bar message. The layout then waits one second and polls again, gets
        // IsLoading false, leaves the loop and builds the data set; hence the ten-second wait
        // below.
        host.Server.Progress.Clear();
        host.Server.Progress.Enqueue("""{ "IsLoading": true, "TotalTrackCount": 6, "LoadedTags": 2 }""");
        host.Server.Progress.Enqueue("""{ "IsLoading": false, "TotalTrackCount": 6, "LoadedTags": 6 }""");

        var app = host.Render<App>();

        // Before loading ends there are three bars: file set, tags and parse.
        Assert.Equal(3, app.FindAll(".progress").Count);
        app.WaitForAssertion(() => Assert.Contains("Server loading tags 2/6", app.Markup));
        app.WaitForAssertion(() => Assert.NotNull(app.FindComponent<BrowseView>()), TimeSpan.FromSeconds(10));
        Assert.Empty(app.FindAll(".progress"));
        Assert.Contains("Alpha (2)", app.Markup);
        Assert.Equal(new[] { "Don't #1", "First" }, app.FindAll(".card-text").Select(e => e.FirstChild!.TextContent.Trim()));
        // The file set is fetched with an etag query parameter.
        Assert.Contains(host.Server.Requests, r => r.StartsWith("metadata/file-set.json?etag=c"));
    }

    [Fact]
    public async Task DataSet_JoinsTagsOrdersDiscsNewestFirstAndEscapesUrls()
    {
        using var host = await new TestHost().LoadAsync();
        var ds = host.DataSet;

        // Libraries appear by display name, Alpha then Beta, while their keys are lib-a and lib-b.
        Assert.Equal(new[] { "Alpha", "Beta" }, ds.AllLibrary.Select(l => l.Name));
        var alpha = ds.AllLibrary[0];
        Assert.Equal(new[] { "Don't #1", "First" }, alpha.Discs!.Select(d => d.Name));

        var disc = alpha.Discs![0];
        Assert.Equal("http://localhost/cover/lib-a/2021%20Don%27t%20%231/cover.jpg", disc.CoverPath);
        // Booklet entries carry names (front, back) that differ from their file names (1.jpg …). A
        // disc without a booklet has Bks null, not an empty array.
        Assert.Equal(new[] { "front", "back" }, disc.Bks!.Select(b => b.Name));
        Assert.Equal("http://localhost/bk/lib-a/2021%20Don%27t%20%231/1.jpg", disc.Bks![0].Path);
        Assert.Null(alpha.Discs[1].Bks);

        var main = disc.TrackSets![0];
        Assert.Equal(("main", "Main"), (main.Key, main.Name));
        Assert.Equal("http://localhost/list/lib-a/2021%20Don%27t%20%231/playlist.m3u8", main.M3U8Path);
        // A set's totals are the sums of its tracks' tag Duration and Length: 300 s and 3072 bytes
        // here.
        Assert.Equal((300, 3072L), (main.TotalDuration, main.TotalBytes));
        var walk = main.Tracks![1];
        Assert.Equal("http://localhost/media/lib-a/2021%20Don%27t%20%231/02%20Walk.mp3", walk.Path);
        Assert.Equal(("Walk", 2, 3, 200), (walk.Tag!.Title, walk.Tag.TrackNum, walk.Tag.DiscNum, walk.Tag.Duration));
        // Assert.Same requires the track to reference the very disc and set objects of the data
        // set, not copies.
        Assert.Same(disc, walk.Disc);

        var aac = disc.TrackSets[1];
        Assert.Equal("http://localhost/list/lib-a/2021%20Don%27t%20%231/AAC_Q1.00%20x/playlist.m3u8", aac.M3U8Path);
        Assert.Equal("http://localhost/media/lib-a/2021%20Don%27t%20%231/AAC_Q1.00%20x/01%20Run.m4a", aac.Tracks![0].Path);
        Assert.Same(aac, aac.Tracks[0].TrackSet);

        // Catalog names are upper-cased set names, and their totals span all discs. MAIN's 310 s
        // and 3172 bytes are Don't #1's 300 s and 3072 bytes plus 10 s and 100 bytes from First.
        // The AAC catalog comes from Don't #1 alone.
        Assert.Equal(new[] { "MAIN", "AAC_Q1.00 X" }, alpha.Catalogs!.Select(c => c.Name));
        Assert.Equal(("http://localhost/lib_list/lib-a/playlist.m3u8", 310, 3172L),
            (alpha.Catalogs[0].PlaylistPath, alpha.Catalogs[0].TotalDuration, alpha.Catalogs[0].TotalBytes));
        Assert.Equal(("http://localhost/lib_list/lib-a/AAC_Q1.00%20x/playlist.m3u8", 50, 512L),
            (alpha.Catalogs[1].PlaylistPath, alpha.Catalogs[1].TotalDuration, alpha.Catalogs[1].TotalBytes));

        // A track with no tag keeps its file name and counts as nothing in the totals.
        var beta = ds.AllLibrary[1].Discs![0].TrackSets![0];
        // The set's 5 s and 50 bytes come from its tagged track alone.
        Assert.Null(beta.Tracks![1].Tag);
        Assert.Equal("02 b.mp3", beta.Tracks[1].GetTitleOrFilename());
        Assert.Equal((5, 50L), (beta.TotalDuration, beta.TotalBytes));
        // Six tracks across both libraries.
        Assert.Equal(6, ds.AllTracks.Length);
    }

    /// <summary>
    /// Three bad shapes: a top-level array, an object whose value is an array, and a tag dictionary
    /// whose value is a number.
    /// </summary>
    [Theory]
    [InlineData("metadata/file-set.json", "[]")]
    [InlineData("metadata/file-set.json", """{ "lib": [] }""")]
    [InlineData("metadata/tag-dict.json", """{ "/media/a": 1 }""")]
    public async Task ApiClient_RefusesADocumentThatIsNotAnObjectOfObjects(string route, string document)
    {
        using var host = new TestHost();
        host.Server.Documents[route] = document;
        var bars = host.Bars();
        var api = host.Get<ApiClient>();

        // The tag route goes to GetMediaTagsAsync; anything else goes to GetLibrariesAsync, cast
        // to Task so both branches share a type.
        await Assert.ThrowsAsync<JsonException>(() => host.Run(
            () => route.Contains("tag") ? api.GetMediaTagsAsync(bars) : (Task)api.GetLibrariesAsync(bars)));
    }
}
