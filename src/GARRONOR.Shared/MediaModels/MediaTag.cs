/*
 * Holds one track's tag values as read-only properties, all set once in the constructor: album,
 * disc and track numbers, title, artist, audio figures, duration and length.
 */
namespace GARRONOR.Shared.MediaModels;

public class MediaTag
{
    /// <summary>
    /// The tuple assignment pairs values by position, not by name, so both lists must stay aligned
    /// when either is edited.
    /// </summary>
    public MediaTag(
        string album,
        int discNum,
        int trackNum,
        string title,
        string artist,
        int bit,
        int freq,
        int duration,
        long length,
        int bitRate) =>
        (Album, DiscNum, TrackNum, Title, Duration, Length, BitRate, Artist, Bit, Freq)
        = (album, discNum, trackNum, title, duration, length, bitRate, artist, bit, freq);

    public string Album { get; }
    public int DiscNum { get; }
    public int TrackNum { get; }
    public string Title { get; }
    public string Artist { get; }
    public int Bit { get; }
    public int Freq { get; }
    public int Duration { get; }
    public long Length { get; }
    public int BitRate { get; }
}
