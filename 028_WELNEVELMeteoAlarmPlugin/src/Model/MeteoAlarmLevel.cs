//Generated from http://www.meteoalarm.eu/documents/rss/en/ProTECT_Offline.pdf
//Appendix V II - MeteoALARM severities and Appendix V III - MeteoALARM awareness levels

namespace WELNEVEL.MeteoAlarmPlugin.Model;

/// <summary>
/// Awareness levels ordered by rising severity; NoData is used for outdated alerts.
/// </summary>
public enum MeteoAlarmLevel
{
    //For outdated alerts
    NoData = 0,

    //User is not experience to the  phenomenon
    NormalLevel = 1,

    //Expected minor impacts. Caution is advised.
    LowLevel = 2,

    //Potential significant impacts. Be prepared.
    HighLevel = 3,

    //Potential widespread severe impacts. Take action.
    ExtremeLevel = 4
}
