// Stand-in for the music library server (not part of this project): the routes that the app's
// ApiClient and BralenoDataSetHelper build, over the media folder, and the app itself.
using System.Text;
using GARRONOR.Server;
using GARRONOR.Shared.Helpers;
using GARRONOR.Shared.MediaModels;
using Microsoft.AspNetCore.StaticFiles;
using Newtonsoft.Json;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
var library = new MediaLibrary(Path.Combine(builder.Environment.ContentRootPath, builder.Configuration["Media"] ?? "../media"));
var password = builder.Configuration["AdminPassword"] ?? "";
var app = builder.Build();
_ = library.StartScan(true);

var contentTypes = new FileExtensionContentTypeProvider();
contentTypes.Mappings[".flac"] = "audio/flac";
contentTypes.Mappings[".m4a"] = "audio/mp4";
contentTypes.Mappings[".aac"] = "audio/aac";

IResult SendFile(params string[] parts)
{
    var path = Path.Combine([library.Root, .. parts]);
    if (!File.Exists(path)) return Results.NotFound();
    contentTypes.TryGetContentType(path, out var type);
    return Results.File(path, type ?? "application/octet-stream", enableRangeProcessing: true);
}

Disc? FindDisc(string lib, string disc)
    => library.FileSet.TryGetValue(lib, out var l) && l.Discs.TryGetValue(disc, out var d) ? d : null;

// Tracks of one set of a disc, "main" being the disc's own tracks; null when the disc has no such set.
IEnumerable<string>? SetTracks(Disc disc, string? set)
    => set is null ? disc.MainTracks.Keys : disc.SubTracks.TryGetValue(set, out var ts) ? ts.Tracks.Keys : null;

IResult Playlist(HttpRequest req, IEnumerable<(string lib, string disc, string? set)> sets)
{
    var sb = new StringBuilder();
    sb.WriteM3U8Header();
    var root = $"{req.Scheme}://{req.Host}{req.PathBase}/media/";
    foreach (var (lib, disc, set) in sets)
    {
        var tracks = SetTracks(library.FileSet[lib].Discs[disc], set);
        foreach (var track in tracks?.Order(StringComparer.Ordinal) ?? Enumerable.Empty<string>())
        {
            var key = set is null ? $"{lib}/{disc}/{track}" : $"{lib}/{disc}/{set}/{track}";
            var tag = library.Tags.GetValueOrDefault("/media/" + key);
            sb.AppendLine($"#EXTINF:{tag?.Duration ?? -1},{tag?.Artist} - {tag?.Title.NullOrEmptyEscape(track) ?? track}");
            sb.AppendLine(root + string.Join('/', key.Split('/').Select(WebHelper.UrlEscape)));
        }
    }
    return Results.Text(sb.ToString(), "audio/mpegurl; charset=utf-8");
}

IResult Json(string text) => Results.Text(text, "application/json; charset=utf-8");

app.MapGet("metadata/progress.json", () => Json(JsonConvert.SerializeObject(library.Progress)));
app.MapGet("metadata/file-set.json", () => Json(library.FileSetJson));
app.MapGet("metadata/file-set.json/checksum", () => MediaLibrary.Checksum(library.FileSetJson));
app.MapGet("metadata/tag-dict.json", () => Json(library.TagDictJson));
app.MapGet("metadata/tag-dict.json/checksum", () => MediaLibrary.Checksum(library.TagDictJson));

app.MapGet("media/{lib}/{disc}/{track}", (string lib, string disc, string track)
    => FindDisc(lib, disc)?.MainTracks.ContainsKey(track) == true ? SendFile(lib, disc, track) : Results.NotFound());
app.MapGet("media/{lib}/{disc}/{set}/{track}", (string lib, string disc, string set, string track)
    => FindDisc(lib, disc) is { } d && d.SubTracks.TryGetValue(set, out var ts) && ts.Tracks.ContainsKey(track)
        ? SendFile(lib, disc, set, track) : Results.NotFound());
app.MapGet("cover/{lib}/{disc}/cover.jpg", (string lib, string disc)
    => FindDisc(lib, disc) is not null ? SendFile(lib, disc, "cover.jpg") : Results.NotFound());
app.MapGet("bk/{lib}/{disc}/{image}", (string lib, string disc, string image)
    => FindDisc(lib, disc)?.Bks.ContainsKey(image) == true ? SendFile(lib, disc, "bk", image) : Results.NotFound());

app.MapGet("list/{lib}/{disc}/playlist.m3u8", (HttpRequest req, string lib, string disc)
    => FindDisc(lib, disc) is not null ? Playlist(req, [(lib, disc, null)]) : Results.NotFound());
app.MapGet("list/{lib}/{disc}/{set}/playlist.m3u8", (HttpRequest req, string lib, string disc, string set)
    => FindDisc(lib, disc)?.SubTracks.ContainsKey(set) == true ? Playlist(req, [(lib, disc, set)]) : Results.NotFound());
app.MapGet("lib_list/{lib}/playlist.m3u8", (HttpRequest req, string lib)
    => library.FileSet.TryGetValue(lib, out var l)
        ? Playlist(req, l.Discs.Keys.Order(StringComparer.Ordinal).Select(d => (lib, d, (string?)null))) : Results.NotFound());
app.MapGet("lib_list/{lib}/{set}/playlist.m3u8", (HttpRequest req, string lib, string set)
    => library.FileSet.TryGetValue(lib, out var l)
        ? Playlist(req, l.Discs.Where(d => d.Value.SubTracks.ContainsKey(set)).Select(d => d.Key).Order(StringComparer.Ordinal).Select(d => (lib, d, (string?)set)))
        : Results.NotFound());

app.MapGet("admin/", (string? action, string? pass) =>
{
    // Routes ignore case and the trailing slash, so the app's own /Admin page lands here too: with no action it gets the app.
    if (action is null) return Results.File("index.html", "text/html");
    if (string.IsNullOrEmpty(pass) || pass != password) return Results.StatusCode(StatusCodes.Status403Forbidden);
    bool? fully = action switch { "Reload" or "ReloadModules" => false, "ReloadFully" => true, _ => null };
    if (fully is null) return Results.BadRequest($"Unknown action {action}");
    _ = library.StartScan(fully.Value);
    return Results.Text($"{action} started");
});

app.MapStaticAssets();
app.MapFallbackToFile("index.html");
app.Run();
