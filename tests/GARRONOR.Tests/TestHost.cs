/*
 * Builds the bUnit harness shared by the tests. TestHost registers the app's services through
 * Program.ConfigureServices, points their HttpClient at FakeServer, and replaces local storage
 * with MemoryStorage. FakeServer answers each request from its Documents dictionary or from fixed
 * route rules, and records the path, so tests can both supply data and check what was sent. Tests
 * that read the data set must call LoadAsync first; it runs the app's loading helper on the
 * renderer's dispatcher with three progress bars. Disc and Track look items up in the loaded
 * singleton and throw unless exactly one matches.
 */
using System.Net;
using System.Text.Json;
using Blazored.LocalStorage;
using Bunit;
using GARRONOR.BlazorWasm;
using GARRONOR.BlazorWasm.Helpers;
using GARRONOR.BlazorWasm.Models;
using GARRONOR.BlazorWasm.UI.Components;
using Microsoft.Extensions.DependencyInjection;

// SearchView keeps its last result in static fields, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GARRONOR.Tests;

/// <summary>
/// A bUnit context with the services as Program registers them, over a fake server and an
/// in-memory local storage.
/// </summary>
public sealed class TestHost : BunitContext
{
    public FakeServer Server { get; } = new();
    public MemoryStorage Storage { get; } = new();

    public TestHost()
    {
        // Loose mode makes unplanned JS interop calls return default values instead of failing the
        // test.
        JSInterop.Mode = JSRuntimeMode.Loose;
        Program.ConfigureServices(Services, new HttpClient(Server) { BaseAddress = new Uri("http://localhost/") });
        // Registered after ConfigureServices so this is the instance resolved for
        // ISyncLocalStorageService, since the last registration wins.
        Services.AddSingleton<ISyncLocalStorageService>(Storage);
    }

    public T Get<T>() where T : notnull => Services.GetRequiredService<T>();

    public BralenoDataSetSingleton DataSet => Get<BralenoDataSetSingleton>();

    /// <summary>
    /// Renders three separate ProgressBar components and returns their instances, the form
    /// InitFeModulesAsync takes.
    /// </summary>
    public ProgressBar[] Bars()
        => Enumerable.Range(0, 3).Select(_ => Render<ProgressBar>(p => p.Add(x => x.Throttle, 0)).Instance).ToArray();

    /// <summary>
    /// Loads the data set from the fake server as the layout does.
    /// </summary>
    public async Task<TestHost> LoadAsync()
    {
        var bars = Bars();
        // Goes through Run so the helper can update the bars on the dispatcher.
        await Run(() => Get<BralenoDataSetHelper>().InitFeModulesAsync(bars));
        return this;
    }

    /// <summary>
    /// Runs work on the renderer's dispatcher, where components may render.
    /// </summary>
    public Task Run(Func<Task> work) => Renderer.Dispatcher.InvokeAsync(work);

    public FeDisc Disc(string name) => DataSet.AllDisc.Single(d => d.Name == name);
    public FeTrack Track(string path) => DataSet.AllTracks.Single(t => t.Path == "http://localhost/media/" + path);
}

/// <summary>
/// Answers the server's routes from documents the tests set, and records every request.
/// </summary>
public sealed class FakeServer : HttpMessageHandler
{
    /// <summary>
    /// Two libraries, three discs and five main tracks, with keys listed out of sort order; Don't
    /// #1 has names that need URL encoding, two cover images and one sub-track set.
    /// </summary>
    public const string FileSet = """
        {
          "lib-b": { "Name": "Beta", "Discs": {
            "2020 Old": { "Name": "Old Disc", "Bks": {}, "MainTracks": { "02 b.mp3": "02 b.mp3", "01 a.flac": "01 a.flac" }, "SubTracks": {} } } },
          "lib-a": { "Name": "Alpha", "Discs": {
            "2019 First": { "Name": "First", "Bks": {}, "MainTracks": { "01 x.flac": "01 x.flac" }, "SubTracks": {} },
            "2021 Don't #1": { "Name": "Don't #1", "Bks": { "2.jpg": "back", "1.jpg": "front" },
              "MainTracks": { "02 Walk.mp3": "02 Walk.mp3", "01 Run.flac": "01 Run.flac" },
              "SubTracks": { "AAC_Q1.00 x": { "Name": "AAC_Q1.00 x", "Tracks": { "01 Run.m4a": "01 Run.m4a" } } } } } }
        }
        """;

    /// <summary>
    /// Keyed by unencoded server path; 02 b.mp3 in lib-b has no entry.
    /// </summary>
    public const string TagDict = """
        {
          "/media/lib-a/2021 Don't #1/01 Run.flac": { "Album": "D", "DiscNum": 3, "TrackNum": 1, "Title": "Run", "Artist": "Ann", "Bit": 16, "Freq": 44100, "Duration": 100, "Length": 2048, "BitRate": 900 },
          "/media/lib-a/2021 Don't #1/02 Walk.mp3": { "Album": "D", "DiscNum": 3, "TrackNum": 2, "Title": "Walk", "Artist": "Ann", "Bit": 0, "Freq": 44100, "Duration": 200, "Length": 1024, "BitRate": 320 },
          "/media/lib-a/2021 Don't #1/AAC_Q1.00 x/01 Run.m4a": { "Album": "D", "DiscNum": 3, "TrackNum": 1, "Title": "Run", "Artist": "Ann", "Bit": 0, "Freq": 44100, "Duration": 50, "Length": 512, "BitRate": 256 },
          "/media/lib-a/2019 First/01 x.flac": { "Album": "F", "DiscNum": 1, "TrackNum": 1, "Title": "Xylo", "Artist": "Bo", "Bit": 24, "Freq": 96000, "Duration": 10, "Length": 100, "BitRate": 2000 },
          "/media/lib-b/2020 Old/01 a.flac": { "Album": "O", "DiscNum": 1, "TrackNum": 1, "Title": "Apple", "Artist": "Cy", "Bit": 16, "Freq": 44100, "Duration": 5, "Length": 50, "BitRate": 800 }
        }
        """;

    /// <summary>
    /// Keyed by route with no leading slash; tests may add or replace entries before loading.
    /// </summary>
    public Dictionary<string, string> Documents { get; } = new()
    {
        ["metadata/file-set.json"] = FileSet,
        ["metadata/tag-dict.json"] = TagDict,
    };

    /// <summary>
    /// Progress documents answered in turn; the last one is repeated.
    /// </summary>
    public Queue<string> Progress { get; } = new(new[] { """{ "IsLoading": false, "TotalTrackCount": 6, "LoadedTags": 6 }""" });

    /// <summary>
    /// Each request's path and query with the leading slash removed, in arrival order.
    /// </summary>
    public List<string> Requests { get; } = new();

    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        // PathAndQuery keeps the client's percent-encoding, so recorded admin requests show the
        // encoded password.
        var path = request.RequestUri!.PathAndQuery.TrimStart('/');
        Requests.Add(path);
        var route = path.Split('?')[0];
        // Progress polls dequeue until one entry is left, which then repeats so the queue never
        // empties. A /checksum route answers c plus the length of the document at the route minus
        // its nine-character suffix, or just c if there is none. Any admin/ route answers started,
        // and anything else is a Documents lookup.
        string? body = route == "metadata/progress.json" ? (Progress.Count > 1 ? Progress.Dequeue() : Progress.Peek())
            : route.EndsWith("/checksum") ? "c" + Documents.GetValueOrDefault(route[..^9])?.Length
            : route.StartsWith("admin/") ? "started"
            : Documents.GetValueOrDefault(route);
        // Only a missing document gives 404, with an empty body.
        return Task.FromResult(new HttpResponseMessage(body is null ? HttpStatusCode.NotFound : HttpStatusCode.OK)
        {
            Content = new StringContent(body ?? "", System.Text.Encoding.UTF8, "application/json"),
        });
    }
}

/// <summary>
/// The browser's local storage, in memory: values are kept as JSON, as the browser keeps them.
/// </summary>
public sealed class MemoryStorage : ISyncLocalStorageService
{
    public Dictionary<string, string> Items { get; } = new();

    /// <summary>
    /// Handlers can subscribe, but these events are never raised.
    /// </summary>
    public event EventHandler<ChangingEventArgs>? Changing { add { } remove { } }
    public event EventHandler<ChangedEventArgs>? Changed { add { } remove { } }

    public void Clear() => Items.Clear();
    /// <summary>
    /// A missing key gives default(T); stored text is parsed as JSON, so text put in by
    /// SetItemAsString must be valid JSON to read back this way.
    /// </summary>
    public T? GetItem<T>(string key) => Items.TryGetValue(key, out var s) ? JsonSerializer.Deserialize<T>(s) : default;
    public string? GetItemAsString(string key) => Items.GetValueOrDefault(key);
    /// <summary>
    /// Follows the dictionary's key order; an out-of-range index gives null.
    /// </summary>
    public string? Key(int index) => Items.Keys.ElementAtOrDefault(index);
    public IEnumerable<string> Keys() => Items.Keys;
    public bool ContainKey(string key) => Items.ContainsKey(key);
    public int Length() => Items.Count;
    public void RemoveItem(string key) => Items.Remove(key);
    public void RemoveItems(IEnumerable<string> keys) { foreach (var k in keys) Items.Remove(k); }
    public void SetItem<T>(string key, T data) => Items[key] = JsonSerializer.Serialize(data);
    public void SetItemAsString(string key, string data) => Items[key] = data;
}
