/*
 * Carries optional numeric identifiers and an optional integer level; every property is nullable,
 * so absent values stay null.
 */
namespace WELNEVEL.OrGISPlugin.Ppl;

public class PplDTO
{
    public long? KCobce { get; set; }
    public long? KJpo { get; set; }
    public long? KMcast { get; set; }
    public long? KObec { get; set; }
    public long? KPplHzs { get; set; }
    public long? KZsj { get; set; }
    public int? StupenPpl { get; set; }
}
