using System.Text;

namespace GARRONOR.Shared.Helpers;

public static class WebHelper
{
    /// <summary>
    /// Percent-encodes the UTF-8 bytes of every character that is not unreserved (letters, digits,
    /// "-._~") nor "/", ":" or "%", so "Don't #1" gives "Don%27t%20%231" and an already built URL
    /// comes back unchanged.
    /// </summary>
    public static string UrlEscape(string text)
    {
        var sb = new StringBuilder();
        foreach (var b in Encoding.UTF8.GetBytes(text))
        {
            var c = (char)b;
            if (char.IsAsciiLetterOrDigit(c) || "-._~/:%".Contains(c)) sb.Append(c);
            else sb.Append('%').Append(b.ToString("X2"));
        }
        return sb.ToString();
    }
}
