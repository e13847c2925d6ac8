namespace WELNEVEL.LayersManagerPlugin.LayerConfiguration
{
    /// <summary>
    /// Member order sets the underlying values 0, 1 and 2.
    /// </summary>
    public enum MapType
    {
        // hlavni mapa
        MainMap,

        // navigace
        OverviewMap,

        // dodatecna mapa
        SecondaryMap
    }
}
