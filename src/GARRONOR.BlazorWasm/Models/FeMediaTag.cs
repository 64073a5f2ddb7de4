namespace GARRONOR.BlazorWasm.Models;

/// <summary>
/// The tag of a track as the server read it; Duration is in seconds and Length in bytes.
/// </summary>
public class FeMediaTag
{
    public string? Album { get; set; }
    public int DiscNum { get; set; }
    public int TrackNum { get; set; }
    public string? Title { get; set; }
    public string? Artist { get; set; }
    public int Bit { get; set; }
    public int Freq { get; set; }
    public int Duration { get; set; }
    public long Length { get; set; }
    public int BitRate { get; set; }
}
