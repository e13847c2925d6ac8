namespace WELNEVEL.GisCore.InfoSqlUtils.Model;

/// <summary>
/// Der nächstgelegene Punkt in einer Linientabelle
/// </summary>
public class NearestInfoResult
{
    public string Key { get; set; }
    public string Value { get; set; }
}
