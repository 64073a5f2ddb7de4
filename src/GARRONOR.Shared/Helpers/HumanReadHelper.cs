/*
 * Formats values for display. Blank strings fall back to a given text, seconds become mm:ss or
 * hh:mm:ss, and byte counts scale from B up to TB. Each non-nullable overload forwards to its
 * nullable twin, which returns an empty string for null.
 */
namespace GARRONOR.Shared.Helpers;

public static class HumanReadHelper
{
    public static string NullOrEmptyEscape(this string me, string escape)
        => string.IsNullOrWhiteSpace(me) ? escape : me;

    public static string SecondToDur(this int sec)
        => SecondToDur((int?)sec);

    public static string SecondToDur(this int? sec)
    {
        if (sec is null) return string.Empty;
        var ts = TimeSpan.FromSeconds(sec.Value);

        // Hours come from flooring TotalHours, so they never wrap at a day: 90061 seconds gives
        // 25:01:01.
        return ts.TotalHours >= 1
            ? $"{Math.Floor(ts.TotalHours):00}:{ts.Minutes:00}:{ts.Seconds:00}"
            : $"{Math.Floor(ts.TotalMinutes):00}:{ts.Seconds:00}";
    }

    public static string BytesToFileSize(this long length)
        => BytesToFileSize((long?)length);

    public static string BytesToFileSize(this long? length)
    {
        if (length is null) return string.Empty;
        string[] sizeLevel = new string[] { "B", "KB", "MB", "GB", "TB" };
        double value = length.Value;

        var cur_lvl = 0;
        // Divides by 1024 until the value is below 1024 or the unit reaches TB. For example, 1536
        // bytes ends as 1.5 at KB and prints as 001.50KB.
        for (; value >= 1024 && cur_lvl < sizeLevel.Length - 1; cur_lvl++, value /= 1024) ;

        return $"{value:000.00}{sizeLevel[cur_lvl]}";
    }
}
