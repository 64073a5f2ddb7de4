using System.Text;
using GARRONOR.BlazorWasm.UI.Components.BralenoBootstrap.Modal;
using GARRONOR.Shared.Helpers;

namespace GARRONOR.BlazorWasm.UI.Components;

public partial class PlaylistExportDialog
{
    private BralenoBootstrapModal dlgMain { get; set; } = null!;
    private string? PlaylistName { get; set; }
    private string? M3U8Text { get; set; }

    /// <summary>
    /// Writes the playlist as M3U8 text: the header, then for each path an #EXTINF line where the
    /// data set knows the track, and the path itself.
    /// </summary>
    public void Show(Guid playlistId)
    {
        PlaylistName = PlaylistHelper.PlayListLoadSave.GetValueOrDefault(playlistId);
        var sb = new StringBuilder();
        sb.WriteM3U8Header();
        foreach (var path in PlaylistHelper[playlistId])
        {
            var track = DataSet.AllTracks?.FirstOrDefault(p => p.Path == path);
            if (track is not null)
                sb.AppendLine($"#EXTINF:{track.Tag?.Duration ?? -1},{track.Tag?.Artist} - {track.GetTitleOrFilename()}");
            sb.AppendLine(path);
        }
        M3U8Text = sb.ToString();
        StateHasChanged();
        dlgMain.Show();
    }
}
