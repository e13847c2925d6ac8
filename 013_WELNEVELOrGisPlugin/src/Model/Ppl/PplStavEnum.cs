namespace WELNEVEL.OrGISPlugin.Model.Ppl;

/// <summary>
/// Values follow declaration order from zero, so reordering changes any stored number.
/// </summary>
public enum PplStavEnum
{
    rozpracovany,
    navrh,
    keSchvaleni,
    schvaleny,
    aktualni,
    pozastaveny,
    stornovany,
    // No specific state: what an unchecked state button leaves (matches no KC_PPL_STAV row).
    Vse,
}
