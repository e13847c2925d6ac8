/*
 * Extension methods that read one named column from the current OracleDataReader row and turn a
 * database NULL into a default value. The defaults are 0, false, 0.0, 0, DateTime.MinValue or
 * null. The int, bool, long and string readers index the row by name. The double, float and date
 * readers resolve the column ordinal first and test IsDBNull.
 */
namespace WELNEVEL.OrGISPlugin.Model.IkisFeatures.OracleDao;

using Oracle.ManagedDataAccess.Client;

using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;

public static class DataReaderExtensions
{
    [SuppressMessage("Globalization", "CA1304:Specify CultureInfo", Justification = "<Pending>")]
    [SuppressMessage("Globalization", "CA1305:Specify IFormatProvider", Justification = "<Pending>")]
    public static int ToInt(this OracleDataReader reader, string column)
    {
        // A NULL and a stored 0 both give 0, so a caller cannot tell them apart from the result.
        return reader[column] != System.DBNull.Value ? Convert.ToInt32(reader[column]) : 0;
    }

    public static bool ToBool(this OracleDataReader reader, string column)
    {
        // Short-circuit: on NULL the conversion is never attempted and the result is false.
        return reader[column] != System.DBNull.Value && Convert.ToBoolean(reader[column]);
    }

    public static long ToLong(this OracleDataReader reader, string column)
    {
        return reader[column] != System.DBNull.Value ? Convert.ToInt64(reader[column]) : 0L;
    }

    public static double ToDouble(this OracleDataReader reader, string column)
    {
        int index = reader.GetOrdinal(column);
        // The value is read as text and parsed with the invariant culture, so "12.5" gives 12.5
        // whatever the current culture is. A comma decimal would not parse as such.
        return reader.IsDBNull(index) ? 0.0 : Convert.ToDouble(reader.GetString(index), System.Globalization.CultureInfo.InvariantCulture);
    }

    public static float ToFloat(this OracleDataReader reader, string column)
    {
        int index = reader.GetOrdinal(column);
        return reader.IsDBNull(index) ? 0 : Convert.ToSingle(reader.GetString(index), System.Globalization.CultureInfo.InvariantCulture);
    }

    public static DateTime ToDateTime(this OracleDataReader reader, string column)
    {
        int index = reader.GetOrdinal(column);
        // A NULL gives DateTime.MinValue, which callers have to treat as "no date".
        return reader.IsDBNull(index) ? DateTime.MinValue : reader.GetDateTime(reader.GetOrdinal(column));
    }

    public static string? ToString(this OracleDataReader reader, string column)
    {
        // This two-argument ToString does not clash with object.ToString(). A NULL gives null, and
        // any other value gives its own ToString text.
        return reader[column] != System.DBNull.Value ? reader[column].ToString() : null;
    }
}
