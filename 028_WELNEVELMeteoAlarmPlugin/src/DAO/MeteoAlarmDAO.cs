/*
 * Reads weather-alert rows from an Oracle table through SimpleOracleDbHelper and turns each one
 * into a MeteoAlarm. The SELECT lists fifteen columns in a fixed order: each code column is
 * followed by its text column, and the two validity bounds come last. The mapping below reads the
 * values by that position, so the column list and the indexes must change together. An optional
 * filter keeps only alerts that are valid now.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WELNEVEL.GisCore.DbHelpers;
using WELNEVEL.MeteoAlarmPlugin.Model;

namespace WELNEVEL.MeteoAlarmPlugin.DAO;

public static class MeteoAlarmDAO
{
    public static async Task<List<MeteoAlarm>> GetDataAsync(string connectionString, bool jenPlatne)
    {
        var dbOH = new SimpleOracleDbHelper(connectionString);

        var sqlQuery = @"SELECT K_ORP,
                                 N_ORP, 
                                 KC_VYSTRAHA_JEV,
                                 NC_VYSTRAHA_JEV, 
                                 KC_VYSTRAHA_STUPEN,
                                 NC_VYSTRAHA_STUPEN, 
                                 KC_VYSTRAHA_ZAVAZNOST,
                                 NC_VYSTRAHA_ZAVAZNOST, 
                                 KC_VYSTRAHA_NALEHAVOST,
                                 NC_VYSTRAHA_NALEHAVOST, 
                                 KC_VYSTRAHA_JISTOTA,
                                 NC_VYSTRAHA_JISTOTA, 
                                 N_VYSTRAHA_INFO, 
                                 TO_CHAR(DT_PLATI_OD,'DD-MM-YYYY HH24:MI:SS'), 
                                 TO_CHAR(DT_PLATI_DO,'DD-MM-YYYY HH24:MI:SS') 
                                 FROM ISV_MAIN.TMAP_VYSTRAHA_ORP";

        // Validity is checked against the database server clock through SYSDATE. The start bound
        // is inclusive and the end bound is exclusive.
        if (jenPlatne == true)
            sqlQuery = sqlQuery + " WHERE DT_PLATI_OD <= SYSDATE and DT_PLATI_DO > SYSDATE";

        var resOH = await dbOH.ExecuteReader(sqlQuery);

        // A null reader result is passed on as null, so callers get null here rather than an empty
        // list.
        if (resOH is null) return null;

        var list = new List<MeteoAlarm>();

        resOH.ForEach(attributes => {
            var meteoAlarm = new MeteoAlarm();

            // Rows with 12 or fewer values are skipped without any error or log entry.
            if (attributes.Count > 12)
            {
                // A code that is null or not an integer leaves the property at its default value
                // instead of rejecting the row.
                if (int.TryParse(attributes[0]?.ToString(), out int orpId))
                    meteoAlarm.OrpID = orpId;

                // Null text columns become empty strings, never null.
                meteoAlarm.OrpName = attributes[1]?.ToString() ?? string.Empty;

                if (int.TryParse(attributes[2]?.ToString(), out int jev))
                    meteoAlarm.Jev = jev;

                meteoAlarm.JevDesc = attributes[3]?.ToString() ?? string.Empty;

                if (int.TryParse(attributes[4]?.ToString(), out int stupen))
                    meteoAlarm.Stupen = stupen;

                meteoAlarm.StupenDesc = attributes[5]?.ToString() ?? string.Empty;

                if (int.TryParse(attributes[6]?.ToString(), out int zavaznost))
                    meteoAlarm.Zavaznost = zavaznost;

                meteoAlarm.ZavaznostDesc = attributes[7]?.ToString() ?? string.Empty;

                if (int.TryParse(attributes[8]?.ToString(), out int nalehavost))
                    meteoAlarm.Nalehavost = nalehavost;

                meteoAlarm.NalehavostDesc = attributes[9]?.ToString() ?? string.Empty;

                if (int.TryParse(attributes[10]?.ToString(), out int jistota))
                    meteoAlarm.Jistota = jistota;

                meteoAlarm.JistotaDesc = attributes[11]?.ToString() ?? string.Empty;

                meteoAlarm.Info = attributes[12]?.ToString() ?? string.Empty;

                // TO_CHAR renders the dates as day-month-year with a 24-hour time. TryParse reads
                // them with the current culture and leaves the default value when parsing fails.
                if (DateTime.TryParse(attributes[13]?.ToString(), out DateTime platiOd))
                    meteoAlarm.PlatiOd = platiOd;

                if (DateTime.TryParse(attributes[14]?.ToString(), out DateTime platiDo))
                    meteoAlarm.PlatiDo = platiDo;

                list.Add(meteoAlarm);
            }
        });

        return list;
    }
}
