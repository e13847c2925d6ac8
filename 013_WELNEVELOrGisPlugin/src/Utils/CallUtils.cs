/*
 * Removes every whitespace run from a number string, so "123 456" becomes "123456".
 */
using System.Text.RegularExpressions;

namespace WELNEVEL.OrGISPlugin.Utils;

public class CallUtils
{
    public static string NormalizeNumber(string number)
    {
        return Regex.Replace(number, @"\s+", "");
    }
}
