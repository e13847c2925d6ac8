/*
 * Names three kinds of layer collection: basemap, operational and reference.
 */
namespace WELNEVEL.LayersManagerPlugin.LayerConfiguration
{
    public enum LayerCollectionType
    {
        Basemap,
        Operational,
        Reference,
    }
}
