/*
 * Keeps user playlists in local storage. One entry maps playlist ids to names, and its order is
 * the list order; each playlist's track paths are stored under a key built from its id. Every
 * mutating method reads the stored value, changes that copy, writes it back and then raises
 * Changed.
 */
using System.Collections.ObjectModel;

namespace GARRONOR.BlazorWasm.Helpers;

public class PlaylistHelper
{
    /// <summary>
    /// Stored under the key "PlayListLoadSave" through CallerMemberName. When nothing is stored,
    /// this returns an empty dictionary.
    /// </summary>
    public Dictionary<Guid, string> PlayListLoadSave
    {
        get => localStorage.Get<Dictionary<Guid, string>>() ?? new();
        set => localStorage.Set(value);
    }

    /// <summary>
    /// Track paths are stored under "playlist-{id}". An unknown id reads as an empty list.
    /// </summary>
    public List<string> this[Guid playlistId]
    {
        get => localStorage.Get<List<string>>($"playlist-{playlistId}") ?? new();
        set => localStorage.Set(value, $"playlist-{playlistId}");
    }

    public event Action? Changed;
    private readonly LocalStorageHelper localStorage;

    public PlaylistHelper(LocalStorageHelper localStorage)
    {
        this.localStorage = localStorage;
    }

    public void CreateNewPlaylist(string name)
    {
        var ps = PlayListLoadSave;
        ps.Add(Guid.NewGuid(), name);
        PlayListLoadSave = ps;
        Changed?.Invoke();
    }

    public void AddTrackToPlaylist(string trackPath, Guid playlistId)
    {
        var ts = this[playlistId];
        ts.Add(trackPath);
        this[playlistId] = ts;
        Changed?.Invoke();
    }

    /// <summary>
    /// Removes the entry only when the item at index still equals the given path, so a stale index
    /// cannot drop a different track. The list is written back and Changed is raised either way.
    /// </summary>
    public void RemoveTrackInPlaylist(Guid playlistId, int index, string trackPathForConfirm)
    {
        var ts = this[playlistId];
        if (index < ts.Count && ts[index] == trackPathForConfirm)
            ts.RemoveAt(index);
        this[playlistId] = ts;
        Changed?.Invoke();
    }

    /// <summary>
    /// Deletes the stored track list first, then the name entry.
    /// </summary>
    public void DeletePlaylist(Guid playlistId)
    {
        localStorage.Remove($"playlist-{playlistId}");
        var ps = PlayListLoadSave;
        ps.Remove(playlistId);
        PlayListLoadSave = ps;
        Changed?.Invoke();
    }

    /// <summary>
    /// Indexer assignment adds the id when it is missing.
    /// </summary>
    public void UpdatePlaylistName(Guid playlistId, string name)
    {
        var ts = PlayListLoadSave;
        ts[playlistId] = name;
        PlayListLoadSave = ts;
        Changed?.Invoke();
    }

    /// <summary>
    /// Rebuilds the dictionary in a new insertion order, swapping the entry at index with the one
    /// before it; for example, A,B,C with index 2 becomes A,C,B.
    /// </summary>
    public void ListMoveUp(int index)
    {
        if (index < 1) return;
        var srcArr = PlayListLoadSave;
        var dstArr = new Dictionary<Guid, string>();

        foreach (var pair in srcArr.Take(index - 1)) dstArr.Add(pair.Key, pair.Value);
        foreach (var pair in srcArr.Skip(index).Take(1)) dstArr.Add(pair.Key, pair.Value);
        foreach (var pair in srcArr.Skip(index - 1).Take(1)) dstArr.Add(pair.Key, pair.Value);
        foreach (var pair in srcArr.Skip(index + 1)) dstArr.Add(pair.Key, pair.Value);
        PlayListLoadSave = dstArr;
        Changed?.Invoke();
    }

    /// <summary>
    /// Swaps the entry at index with the next one, and the last index returns early; for example,
    /// A,B,C with index 0 becomes B,A,C.
    /// </summary>
    public void ListMoveDown(int index)
    {
        var srcArr = PlayListLoadSave;
        if (index >= srcArr.Count - 1) return;
        var dstArr = new Dictionary<Guid, string>();

        foreach (var pair in srcArr.Take(index)) dstArr.Add(pair.Key, pair.Value);
        foreach (var pair in srcArr.Skip(index + 1).Take(1)) dstArr.Add(pair.Key, pair.Value);
        foreach (var pair in srcArr.Skip(index).Take(1)) dstArr.Add(pair.Key, pair.Value);
        foreach (var pair in srcArr.Skip(index + 2)) dstArr.Add(pair.Key, pair.Value);
        PlayListLoadSave = dstArr;
        Changed?.Invoke();
    }

    /// <summary>
    /// At index 0 the order is unchanged, but the list is still written back and Changed is still
    /// raised.
    /// </summary>
    public void TrackMoveUp(Guid playlistId, int index)
    {
        var ts = new ObservableCollection<string>(this[playlistId]);
        if (index > 0)
            ts.Move(index, index - 1);

        this[playlistId] = ts.ToList();
        Changed?.Invoke();
    }

    /// <summary>
    /// At the last index nothing moves, but the list is still saved and Changed is still raised.
    /// </summary>
    public void TrackMoveDown(Guid playlistId, int index)
    {
        var ts = new ObservableCollection<string>(this[playlistId]);
        if (index < ts.Count - 1)
            ts.Move(index, index + 1);

        this[playlistId] = ts.ToList();
        Changed?.Invoke();
    }
}
