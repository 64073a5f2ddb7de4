// Stand-in for the music library server (not part of this project): scans the media folder
// <media>/<library>/<disc>/ into the file set and the tag dictionary that the app loads.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using GARRONOR.Shared.MediaModels;
using GARRONOR.Shared.MetadataModels;
using Newtonsoft.Json;

namespace GARRONOR.Server;

public class MediaLibrary
{
    static readonly string[] AudioExtensions = { ".flac", ".mp3", ".m4a", ".aac", ".wav", ".ogg", ".mp4" };
    static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".webp" };

    readonly SemaphoreSlim scanLock = new(1, 1);
    // Tags already read, by file path; Reload and ReloadModules read only files not in here.
    readonly ConcurrentDictionary<string, MediaTag?> tagCache = new();

    public MediaLibrary(string root) => Root = Path.GetFullPath(root);

    public string Root { get; }
    public LoadingProgress Progress { get; } = new();
    public Dictionary<string, Library> FileSet { get; private set; } = new();
    public Dictionary<string, MediaTag> Tags { get; private set; } = new();
    public string FileSetJson { get; private set; } = "{}";
    public string TagDictJson { get; private set; } = "{}";

    public static string Checksum(string text) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text)));

    /// <summary>
    /// Marks the library as loading at once, then scans in the background; fully forgets the tags
    /// read before.
    /// </summary>
    public Task StartScan(bool fully)
    {
        Progress.IsLoading = true;
        return Task.Run(async () =>
        {
            await scanLock.WaitAsync();
            try
            {
                Progress.IsLoading = true;
                if (fully) tagCache.Clear();
                Scan();
            }
            finally
            {
                Progress.IsLoading = false;
                scanLock.Release();
            }
        });
    }

    void Scan()
    {
        var fileSet = new Dictionary<string, Library>();
        var files = new List<(string key, string path)>();
        foreach (var libDir in SubDirs(Root))
        {
            var lib = new Library(libDir.Name);
            fileSet[libDir.Name] = lib;
            foreach (var discDir in SubDirs(libDir.FullName))
            {
                var disc = new Disc(discDir.Name);
                lib.Discs[discDir.Name] = disc;
                var discKey = $"/media/{libDir.Name}/{discDir.Name}";
                foreach (var f in Audio(discDir.FullName))
                {
                    disc.MainTracks[f.Name] = f.Name;
                    files.Add(($"{discKey}/{f.Name}", f.FullName));
                }
                foreach (var sub in SubDirs(discDir.FullName))
                {
                    if (sub.Name == "bk")
                    {
                        foreach (var img in Files(sub.FullName, ImageExtensions)) disc.Bks[img.Name] = img.Name;
                        continue;
                    }
                    var set = new TrackSet(sub.Name);
                    disc.SubTracks[sub.Name] = set;
                    foreach (var f in Audio(sub.FullName))
                    {
                        set.Tracks[f.Name] = f.Name;
                        files.Add(($"{discKey}/{sub.Name}/{f.Name}", f.FullName));
                    }
                }
            }
        }

        Progress.TotalTrackCount = files.Count;
        Progress.LoadedTags = 0;
        var tags = new Dictionary<string, MediaTag>();
        foreach (var (key, path) in files)
        {
            var tag = tagCache.GetOrAdd(path, ReadTag);
            if (tag is not null) tags[key] = tag;
            Progress.LoadedTags++;
        }

        FileSetJson = JsonConvert.SerializeObject(fileSet);
        TagDictJson = JsonConvert.SerializeObject(tags);
        (FileSet, Tags) = (fileSet, tags);
    }

    /// <summary>
    /// A file that TagLib cannot read gets no tag.
    /// </summary>
    static MediaTag? ReadTag(string path)
    {
        try
        {
            using var file = TagLib.File.Create(path);
            var t = file.Tag;
            var p = file.Properties;
            return new MediaTag(t.Album, (int)t.Disc, (int)t.Track, t.Title, t.FirstPerformer,
                p.BitsPerSample, p.AudioSampleRate, (int)p.Duration.TotalSeconds, new FileInfo(path).Length, p.AudioBitrate);
        }
        catch (Exception)
        {
            return null;
        }
    }

    static IEnumerable<DirectoryInfo> SubDirs(string dir) => new DirectoryInfo(dir).EnumerateDirectories().OrderBy(d => d.Name, StringComparer.Ordinal);
    static IEnumerable<FileInfo> Files(string dir, string[] extensions)
        => new DirectoryInfo(dir).EnumerateFiles().Where(f => extensions.Contains(f.Extension.ToLowerInvariant())).OrderBy(f => f.Name, StringComparer.Ordinal);
    static IEnumerable<FileInfo> Audio(string dir) => Files(dir, AudioExtensions);
}
