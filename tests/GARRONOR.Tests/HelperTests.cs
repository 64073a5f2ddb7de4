/*
 * Unit tests of the shared formatting helpers at their boundaries: SecondToDur switching from
 * minutes to hours, BytesToFileSize stepping by 1024 up to terabytes, and UrlEscape keeping built
 * URLs intact.
 */
using GARRONOR.Shared.Helpers;

namespace GARRONOR.Tests;

public class HelperTests
{
    [Fact]
    public void SecondToDur_ShowsMinutesUnderAnHourAndFloorsHoursPastADay()
    {
        // 3599 s stays mm:ss, and 3601 s switches to hh:mm:ss. 90000 s is 25 h and is not wrapped
        // into days. Null gives an empty string.
        Assert.Equal("00:59", 59.SecondToDur());
        Assert.Equal("59:59", 3599.SecondToDur());
        Assert.Equal("01:00:01", 3601.SecondToDur());
        Assert.Equal("25:00:00", 90000.SecondToDur());
        Assert.Equal("", ((int?)null).SecondToDur());
    }

    [Fact]
    public void BytesToFileSize_DividesBy1024UpToTerabytes()
    {
        // Values under 1024 stay in bytes. 1536 / 1024 = 1.5 gives "001.50KB". 2048 TB has no
        // larger unit, so the number simply grows.
        Assert.Equal("000.00B", 0L.BytesToFileSize());
        Assert.Equal("1023.00B", 1023L.BytesToFileSize());
        Assert.Equal("001.50KB", 1536L.BytesToFileSize());
        Assert.Equal("2048.00TB", (2048L << 40).BytesToFileSize());
        Assert.Equal("", ((long?)null).BytesToFileSize());
    }

    [Fact]
    public void UrlEscape_EncodesUtf8AndLeavesBuiltUrlsAlone()
    {
        // '&', '?', '=' and '+' are all encoded, so a name can't break a query. "é" is two UTF-8
        // bytes, C3 A9. '%', '/' and ':' are kept, which is why an already escaped URL comes back
        // unchanged.
        Assert.Equal("Don%27t%20%231", WebHelper.UrlEscape("Don't #1"));
        Assert.Equal("a%26b%3Fc%3Dd%2B", WebHelper.UrlEscape("a&b?c=d+"));
        Assert.Equal("%C3%A9t%C3%A9~_-.", WebHelper.UrlEscape("été~_-."));
        const string url = "http://localhost/cover/lib-a/Don%27t%20%231/cover.jpg";
        Assert.Equal(url, WebHelper.UrlEscape(url));
    }
}
