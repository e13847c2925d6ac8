namespace WELNEVEL.Commons.Localization.Strings.Resources;

/// <summary>
/// Ribbon captions shared by the plugins.
/// </summary>
public static class Ribbon
{
    public static string PartMapRibbonGroupMainViewRibbonTabFullScreenSecondaryMapMinimalize => "Minimalizovat";
}

/// <summary>
/// Layer captions shared by the plugins.
/// </summary>
public static class Layer
{
    public static string BasemapsPluralCaption => "Podkladové mapy";
    public static string DynamicLayerPluralCaption => "Dynamické vrstvy";
    public static string OperationalLayerPluralCaption => "Operační vrstvy";
}

/// <summary>
/// Captions of the common map properties.
/// </summary>
public static class CommonProperties
{
    public static string PropertyDefinitionCommonPropertiesIsExtentLocked => "Uzamknout rozsah mapy";
    public static string PropertyDefinitionCommonPropertiesIsLayerTreeVisible => "Zobrazit strom vrstev";
    public static string PropertyDefinitionCommonPropertiesPanDuration => "Doba posunu mapy (ms)";
    public static string PropertyDefinitionCommonPropertiesSnapToScale => "Přichytit k měřítku";
    public static string PropertyDefinitionCommonPropertiesZoomDuration => "Doba přiblížení mapy (ms)";
}
