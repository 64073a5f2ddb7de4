/*
 * Appends the M3U8 playlist header lines: the format tag, then the UTF-8 encoding tag.
 */
using System.Text;

namespace GARRONOR.Shared.Helpers;
public static class ExtensionMethods
{
    public static void WriteM3U8Header(this StringBuilder me)
    {
        me.AppendLine("#EXTM3U");
        me.AppendLine("#EXTENC: UTF-8");
    }
}
