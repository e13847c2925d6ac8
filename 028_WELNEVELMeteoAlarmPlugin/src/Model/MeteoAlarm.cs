/*
 * Holds one warning row for one area, with numeric codes and their descriptions, and derives a
 * display severity and a validity text from them. Level is computed on every read, so changing the
 * plugin's UseJistota setting changes the result without reloading the row. PlatiOdDo formats the
 * validity interval for display and treats a default end time as open-ended.
 */
using WELNEVEL.MeteoAlarmPlugin;

namespace WELNEVEL.MeteoAlarmPlugin.Model
{
    public class MeteoAlarm
    {
        public int? OrpID { get; set; }
        public string? OrpName { get; set; }
        public int? Jev { get; set; }
        public string? JevDesc { get; set; }
        public int Stupen { get; set; }
        public string? StupenDesc { get; set; }
        public int? Zavaznost { get; set; }
        public string? ZavaznostDesc { get; set; }
        public int? Nalehavost { get; set; }
        public string? NalehavostDesc { get; set; }
        public int? Jistota { get; set; }
        public string? JistotaDesc { get; set; }
        public string? Info { get; set; }

        /// <summary>
        /// True when Info is neither null nor "".
        /// </summary>
        public bool IsInfoNotEmpty
        {
            get
            {
                return !string.IsNullOrEmpty(Info);
            }
        }

        /// <summary>
        /// Not stored; each read recomputes through GetLevel.
        /// </summary>
        public MeteoAlarmLevel Level
        {
            get
            {
                return GetLevel();
            }
        }

        /// <summary>
        /// Stupen and the validity times are non-nullable, so rows without them hold the type
        /// defaults.
        /// </summary>
        public DateTime PlatiOd { get; set; }
        public DateTime PlatiDo { get; set; }

        public string PlatiOdDo
        {
            get
            {
                // Year 1 is what an unset DateTime (default) has, so an end that was never filled
                // prints the open-ended suffix; otherwise both ends print as e.g. "05. 03.
                // 14:30".
                if (PlatiDo.Year == 1)
                    return $"{PlatiOd:dd. MM.  HH:mm} - do odvolání";
                else
                    return $"{PlatiOd:dd. MM.  HH:mm} - {PlatiDo:dd. MM.  HH:mm}";
            }
        }

        /// <summary>
        /// Maps Zavaznost, and optionally Jistota, to a level. Any null or unlisted Zavaznost gives
        /// NoData in both modes.
        /// </summary>
        private MeteoAlarmLevel GetLevel()
        {
            // A null StaticInstance fails this test and falls to the plain mapping below.
            if (MeteoAlarmPluginProperties.StaticInstance?.UseJistota == true)
            {
                switch (Zavaznost)
                {
                    // Zavaznost 1 is Normal whatever Jistota is.
                    case 1: return MeteoAlarmLevel.NormalLevel;
                    case 2:
                        // Zavaznost 2 counts only with Jistota 2 to 4; e.g. Zavaznost 2 with
                        // Jistota 1 or null gives NoData.
                        return Jistota switch
                        {
                            2 or 3 or 4 => MeteoAlarmLevel.LowLevel,
                            _ => MeteoAlarmLevel.NoData,
                        };

                    case 3:
                        // Jistota 2 lowers the level one step (Low); 3 and 4 keep it at High.
                        switch (Jistota)
                        {
                            case 2: return MeteoAlarmLevel.LowLevel;
                            case 3: return MeteoAlarmLevel.HighLevel;
                            case 4: return MeteoAlarmLevel.HighLevel;
                            default:
                                break;
                        }

                        break;

                    case 4:
                        // Jistota 2 lowers the level to High; 3 and 4 give Extreme.
                        switch (Jistota)
                        {
                            case 2: return MeteoAlarmLevel.HighLevel;
                            case 3: return MeteoAlarmLevel.ExtremeLevel;
                            case 4: return MeteoAlarmLevel.ExtremeLevel;
                            default:
                                break;

                        }
                        break;

                    default:
                        return MeteoAlarmLevel.NoData;
                }
                // Reached when Zavaznost is 3 or 4 but Jistota is outside 2 to 4, e.g. Zavaznost 4
                // with Jistota 1 gives NoData.
                return MeteoAlarmLevel.NoData;
            }
            else
            {
                // Without Jistota each Zavaznost 1 to 4 maps straight to Normal, Low, High,
                // Extreme.
                switch (Zavaznost)
                {
                    case 1: return MeteoAlarmLevel.NormalLevel;
                    case 2: return MeteoAlarmLevel.LowLevel;
                    case 3: return MeteoAlarmLevel.HighLevel;
                    case 4: return MeteoAlarmLevel.ExtremeLevel;
                    default:
                        return MeteoAlarmLevel.NoData;
                }
            }
        }
    }
}
