using Microsoft.JSInterop;

namespace GARRONOR.BlazorWasm.UI.Views.Default.Playlist;

/// <summary>
/// Every playlist as a PlaylistTable, in the stored order; renders again whenever a playlist changes.
/// </summary>
public partial class PlaylistView : IDisposable
{
    protected override void OnInitialized()
    {
        PlaylistHelper.Changed += OnPlaylistChanged;
    }

    private void OnPlaylistChanged() => InvokeAsync(StateHasChanged);

    /// <summary>
    /// Asks for the new name with the current one as default; a blank or cancelled answer keeps it.
    /// </summary>
    private async Task EditPlaylist(Guid playlistId)
    {
        var name = await JSRuntime.InvokeAsync<string?>("prompt", "Playlist name", PlaylistHelper.PlayListLoadSave.GetValueOrDefault(playlistId));
        if (!string.IsNullOrWhiteSpace(name))
            PlaylistHelper.UpdatePlaylistName(playlistId, name.Trim());
    }

    private async Task DeletePlaylist(Guid playlistId)
    {
        if (await JSRuntime.InvokeAsync<bool>("confirm", $"Delete playlist {PlaylistHelper.PlayListLoadSave.GetValueOrDefault(playlistId)}?"))
            PlaylistHelper.DeletePlaylist(playlistId);
    }

    public void Dispose()
    {
        PlaylistHelper.Changed -= OnPlaylistChanged;
    }
}
