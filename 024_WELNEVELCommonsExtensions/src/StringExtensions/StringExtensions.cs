/*
 * Extension methods on strings that parse numbers, booleans, enums, angles and distances, turn
 * accented letters into plain ASCII, expand $(...) path macros and %VAR% environment variables,
 * and do small text operations. Several parsers come in pairs: one form throws on bad input, the
 * other returns a given default. ParseAngle and ParseDistance call the section parsers below them
 * and then ParseDouble with a default, so they accept commas and culture formats the same way
 * ParseDouble does. EvaluateEnvironmentVariables replaces its own macros first and then passes the
 * text to ExpandEnvironmentVariables.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Configuration = System.Configuration.ConfigurationManager;

namespace WELNEVEL.Commons.Extensions.StringExtensions;

public static class StringExtensions
{
    #region Obsolete
    /// <summary>
    /// Marked as an error, so any call fails to compile. Only a decimal point is allowed, so a
    /// sign, a thousands separator or empty input gives NaN.
    /// </summary>
    [Obsolete("The method was replaced with overloaded 'ParseDouble' with possibility to define a default value", error: true)]
    public static double ParseDoubleOrNaN(this string value)
    {
        if (value != "" && double.TryParse(value.Replace(",", "."), NumberStyles.AllowDecimalPoint, new CultureInfo("en-US", false), out var val))
        { 
            return val;
        }
        else
        {
            return double.NaN;
        }
    }

    [Obsolete("The method was replaced with overloaded 'ParseInt' with possibility to define a default value", error: true)]
    public static int ParseIntOrZero(this string str)
    {
        try
        {
            return Convert.ToInt32(str, new CultureInfo("en-US", false));
        }
        catch
        {
            return 0;
        }
    }

    [Obsolete("The method was replaced with overloaded 'ParseLong' with possibility to define a default value", error: true)]
    public static long ParseLongOrZero(this string str)
    {
        try
        {
            return Convert.ToInt64(str, new CultureInfo("en-US", false));
        }
        catch
        {
            return 0;
        }
    } 
    #endregion

    /// <summary>
    /// Checks if the string is a number.
    /// </summary>
    /// <param name="s">The string to check</param>
    /// <returns>True if the parameter is a number</returns>
    public static bool IsNumber(this string s) => !double.IsNaN(s.ParseDouble(def: double.NaN));

    public static bool ParseBoolean(this string value) => bool.Parse(value);

    public static bool ParseBoolean(this string value, bool def) => bool.TryParse(value, out var ret)
        ? ret
        : def;

    /// <summary>
    /// Tries the current culture first. If that fails, commas become dots and en-US parsing is
    /// used, which throws if the text is still not a number. Under en-US, "3,5" fails the first
    /// pass because Float excludes thousands separators, then parses as 3.5.
    /// </summary>
    public static double ParseDouble(this string value)
    {
        if (!double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out var result))
            result = double.Parse(value.Replace(',', '.'), new CultureInfo("en-US", false));
        return result;
    }

    public static double ParseDouble(this string value, double def) => ParseDouble(value, def, allowNaN: false);

    /// <summary>
    /// Same two passes, but nothing throws. The second pass uses NumberStyles.Any, so currency
    /// symbols and thousands separators are also accepted there. A NaN result, whether parsed or
    /// given as def, is replaced by def unless allowNaN is set.
    /// </summary>
    public static double ParseDouble(this string value, double def, bool allowNaN)
    {
        if (!double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out var result))
            if (!double.TryParse(value.Replace(',', '.'), NumberStyles.Any, new CultureInfo("en-US", false), out result))
                result = def;
        return allowNaN || !double.IsNaN(result) ? result : def;
    }

    public static byte ParseByte(this string str) => Convert.ToByte(str, new CultureInfo("en-US", false));

    /// <summary>
    /// The throwing ParseByte, ParseInt and ParseLong parse with en-US. These default-taking forms
    /// parse with the current culture and return def on any failure.
    /// </summary>
    public static byte ParseByte(this string str, byte def) => byte.TryParse(str, out var ret) ? ret : def;

    public static int ParseInt(this string str) => Convert.ToInt32(str, new CultureInfo("en-US", false));

    public static int ParseInt(this string str, int def) => int.TryParse(str, out var ret) ? ret : def;

    public static long ParseLong(this string str) => Convert.ToInt64(str, new CultureInfo("en-US", false));

    public static long ParseLong(this string str, IFormatProvider formatProvider) => Convert.ToInt64(str, formatProvider);

    public static long ParseLong(this string str, IFormatProvider formatProvider, NumberStyles numberStyles) => long.Parse(str, numberStyles, formatProvider);
    
    /// <summary>
    /// Takes plain hex digits, so "FF" gives 255; HexNumber does not accept a 0x prefix.
    /// </summary>
    public static long ParseHexToLong(this string str) => long.Parse(str, NumberStyles.HexNumber, new CultureInfo("en-US", false));

    public static long ParseLong(this string value, long def) => long.TryParse(value, out var ret) 
        ? ret 
        : def;

    /// <summary>
    /// Each character found in src is replaced by the one at the same index in dst, so 'č' becomes
    /// 'c' and 'Ž' becomes 'Z'; every other character passes through unchanged. The two strings
    /// must stay the same length and aligned.
    /// </summary>
    public static string ToAscii(this string s)
    {
        var ret = "";
        const string src = "áâăäčćďěéëíĺľňńóöőôřšťúůűüýžźÁÂĂÄČĆĎĚÉËÍĹĽŃŇÓÖŐÔŘŠŤÚŮŰÜÝŽŹ";
        const string dst = "aaaaccdeeeillnnoooorstuuuuyzzAAAACCDEEEILLNNOOOORSTUUUUYZZ";
        var i = -1;
        foreach(var c in s)
        {
            i = src.IndexOf(c);
            if(i == -1)
                ret += c;
            else {
                var c2 = dst[i];
                ret += c2;
            }
        }
        return ret;
    }

    /// <summary>
    /// Null returns null. Each $(...) macro present is replaced with a path taken from the app
    /// domain base directory, the calling assembly, the entry assembly or the per-user
    /// configuration file. %NAME% variables are expanded only after that.
    /// </summary>
    public static string EvaluateEnvironmentVariables(this string s)
    {
        if (s == null)
            return null;
        if (s.Contains("$(APPLICATION_DIRECTORY)")) 
            s = s.Replace("$(APPLICATION_DIRECTORY)", Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory));
        if (s.Contains("$(ASSEMBLY_DIRECTORY)")) 
            s = s.Replace("$(ASSEMBLY_DIRECTORY)", Path.GetDirectoryName(new Uri(Assembly.GetCallingAssembly().EscapedCodeBase).LocalPath));
        if (s.Contains("$(APPLICATION_ASSEMBLY)")) 
            s = s.Replace("$(APPLICATION_ASSEMBLY)", new Uri(Assembly.GetEntryAssembly()!.EscapedCodeBase).LocalPath);
        if (s.Contains("$(APPLICATION_NAME)")) 
            s = s.Replace("$(APPLICATION_NAME)", Path.GetFileNameWithoutExtension(new Uri(Assembly.GetEntryAssembly()!.EscapedCodeBase).LocalPath));
        if (s.Contains("$(APPLICATION_ASSEMBLY_NAME)")) 
            s = s.Replace("$(APPLICATION_ASSEMBLY_NAME)", Path.GetFileName(new Uri(Assembly.GetEntryAssembly()!.EscapedCodeBase).LocalPath));
        if (s.Contains("$(APPLICATION_USERLOCAL_DIRECTORY)")) 
            s = s.Replace("$(APPLICATION_USERLOCAL_DIRECTORY)", Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Configuration.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath)!, "..")));
        return s.ExpandEnvironmentVariables();
    }

    /// <summary>
    /// Splits on '%' so that names sit between the markers, and looks each name up in process, then
    /// user, then machine variables. After a resolved name the next piece is literal text. An
    /// unresolved name is put back with its leading '%', and the next piece is tried as a name.
    /// Example: "a%HOME%b" splits into a, HOME and b; if HOME is /h the result is "a/hb", otherwise
    /// the closing '%' is added again after the loop, giving "a%HOME%b".
    /// </summary>
    public static string ExpandEnvironmentVariables(this string name)
    {
        if (name == null)
            return null;
        string[] splitted = name.Split('%');
        if (splitted.Length < 3)
            return name;

        StringBuilder sb = new StringBuilder(splitted[0]);
        // from 1 to length-2 get variables
        string tmp = null;
        for (int i = 1; i < splitted.Length - 1; i++)
        {
            if (tmp != null)
            {
                sb.Append(splitted[i]);
                tmp = null;
            }
            else
            {
                tmp = Environment.GetEnvironmentVariable(splitted[i], EnvironmentVariableTarget.Process);
                if (tmp == null)
                {
                    tmp = Environment.GetEnvironmentVariable(splitted[i], EnvironmentVariableTarget.User);
                    if (tmp == null)
                        tmp = Environment.GetEnvironmentVariable(splitted[i], EnvironmentVariableTarget.Machine);
                }
                if (tmp == null)
                {
                    sb.Append('%');
                    sb.Append(splitted[i]);
                }
                else
                {
                    sb.Append(tmp);
                }
            }
        }
        if (tmp == null)
            sb.Append('%');
        sb.Append(splitted[splitted.Length - 1]);
        return sb.ToString();
    }

    public static byte[] GetBytes(this string value) => value.GetBytes(Encoding.Default);

    public static byte[] GetBytes(this string value, Encoding encoding) => encoding.GetBytes(value);

    public static bool IsMatch(this string value, string regexp) => Regex.IsMatch(value, regexp);

    /// <summary>
    /// Returns the rest of s1 after the prefix s2, Exception if not prefixed
    /// </summary>
    public static string Sub(this string s1, string s2)
    {
        // "abcdef".Sub("abc") gives "def". A null or empty prefix returns s1 unchanged; a null s1
        // throws before that check.
        if (s1 == null)
            throw new ArgumentNullException();
        if (string.IsNullOrEmpty(s2))
            return s1;
        if (!s1.StartsWith(s2))
            throw new InvalidOperationException("The first operand must start with the second one");
        return s1[s2.Length..];
    }

    /// <summary>
    /// Returns the string repeated num times
    /// </summary>
    public static string Multiply(this string s, int num)
    {
        if (num < 0)
            throw new ArgumentException("The multiplicator must be greater or equal to zero");
        StringBuilder sb = new();
        for(var i = 0; i < num; ++i)
            sb.Append(s);
        return sb.ToString();
    }

    public static T ParseEnum<T>(this string type) => ParseEnum<T>(type, ignoreCase: true);

    public static T ParseEnum<T>(this string type, bool ignoreCase) => (T) Enum.Parse(typeof(T), type, ignoreCase);

    /// <summary>
    /// Any failure returns defaultValue, including an unknown name, null text or a T that is not an
    /// enum.
    /// </summary>
    public static T ParseEnum<T>(this string type, bool ignoreCase, T defaultValue) {
        try
        {
            return (T)Enum.Parse(typeof(T), type, ignoreCase);
        }
        catch
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Returns path1 relative to path2
    /// </summary>
    public static string MakeRelativePath(this string path1, string path2) {
        // Both arguments go through the Uri constructor, so they must be absolute, and forward
        // slashes in the result become backslashes. For path1 C:\a\b\c.txt and path2 C:\a\ the
        // result is b\c.txt.
        Uri u1 = new(path1), u2 = new(path2);
        return u2.MakeRelativeUri(u1).ToString().Replace('/', '\\');
    }

    /// <summary>
    /// Parses the angle from the coordinate string, e.g. 50°38'17.949"
    /// </summary>
    /// <returns></returns>
    public static double ParseAngle(this string value)
    {
        // Each section is divided by 60 to the power of its index, and the results are summed. For
        // 50°38'17.949"N the sections are 50, 38, 17.949 and N, giving 50 + 38/60 + 17.949/3600 ≈
        // 50.6383. The direction letter does not parse, so it falls back to the default 0 and adds
        // nothing.
        var angle = 0d;
        var sections = value.ParseAngleSections();
        for (var i = 0; i < sections.Length; ++i)
        {
            angle += sections[i].ParseDouble(0d) / Math.Pow(60d, i);
        }

        // Only a section that is exactly W or S makes the angle negative, as for west longitude or
        // south latitude.
        if (sections.Contains("W") || sections.Contains("S"))
            angle *= -1;
        return angle;
    }

    /// <summary>
    /// Parses the angle from the coordinate string, e.g. 50°38'17.949"
    /// </summary>
    /// <returns>The following array</returns>
    public static string[] ParseAngleSections(this string value)
    {
        // The patterns are tried from degrees-minutes-seconds down to decimal degrees. Each is
        // anchored only at the start, so trailing text is ignored. The last section is always the
        // direction letter, empty when absent, and the last number may have a comma or dot before
        // its fraction digits.
        const string regex1 = @"^(?<degrees>0*[0-9]{1,3})(° *| +)(?<minutes>0*[0-9]{1,2})(' *| +)(?<seconds>(0*[0-9]{1,2}((\.|,)[0-9]*)?))""? *(?<direction>[EWNS]?)";
        const string regex2 = @"^(?<degrees>0*[0-9]{1,3})(° *| +)(?<minutes>(0*[0-9]{1,2}((\.|,)[0-9]*)?))'? *(?<direction>[EWNS]?)";
        const string regex3 = @"^(?<degrees>(0*[0-9]{1,3}((\.|,)[0-9]*)?))°? *(?<direction>[EWNS]?)";

        string[] ret = null;
        Match m;

        if ((m = Regex.Match(value, regex1)).Success)
        {
            ret = new string[4];
            ret[0] = m.Groups["degrees"].Value;
            ret[1] = m.Groups["minutes"].Value;
            ret[2] = m.Groups["seconds"].Value;
            ret[3] = m.Groups["direction"].Value;
        }
        else if ((m = Regex.Match(value, regex2)).Success)
        {
            ret = new string[3];
            ret[0] = m.Groups["degrees"].Value;
            ret[1] = m.Groups["minutes"].Value;
            ret[2] = m.Groups["direction"].Value;
        }
        else if ((m = Regex.Match(value, regex3)).Success)
        {
            ret = new string[2];
            ret[0] = m.Groups["degrees"].Value;
            ret[1] = m.Groups["direction"].Value;
        }
        else
            throw new ArgumentException("The argument value is not in valid coordinate format: " + value);
        return ret;
    }

    public static void ParseDistanceSections(this string value, out string numberSection, out string unitsSection)
    {
        // Every part of the pattern is optional, so any non-null text matches, and text without a
        // leading number gives an empty number section. For "12.5 km" the sections are 12.5 and
        // km.
        const string regex = @"^(?<distance>[0-9]*[.|,]*[0-9]*)(?<units>[\s]{0,99}\w*)";
        numberSection = "";
        unitsSection = null;

        if (Regex.Match(value, regex) is { Success: true } m)
        {
            numberSection = m.Groups["distance"].Value;
            unitsSection = m.Groups["units"].Value;
            if (!string.IsNullOrEmpty(unitsSection))
                unitsSection = unitsSection.Trim();
        }
    }

    public static double ParseDistance(this string value, out string units)
    {
        ParseDistanceSections(value, out var numberSection, out units);
        // An empty number section gives NaN. So does one that does not parse, because NaN is also
        // the default passed to ParseDouble.
        return string.IsNullOrEmpty(numberSection) ? double.NaN : numberSection.ParseDouble(double.NaN);
    }

    public static bool ContainsIgnoreCase(this string source, string toCheck)
    {
        // Searches ordinally, ignoring case. An empty toCheck is found at index 0, so the result
        // is true.
        return source.IndexOf(toCheck, StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
