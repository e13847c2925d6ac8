// Stand-in for the Esri ArcGIS Maps SDK: a layer over in-memory feature tables with their renderer; it keeps what it is given, nothing is drawn.
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Symbology;

namespace Esri.ArcGISRuntime.Data
{
    public partial class FeatureCollectionTable
    {
        public Renderer Renderer { get; set; }
    }

    public class FeatureCollection
    {
        public FeatureCollection() { }

        public FeatureCollection(IEnumerable<FeatureCollectionTable> tables) => Tables.AddRange(tables);

        public List<FeatureCollectionTable> Tables { get; } = new();
    }
}

namespace Esri.ArcGISRuntime.Mapping
{
    public class FeatureCollectionLayer(FeatureCollection featureCollection) : Layer
    {
        public FeatureCollection FeatureCollection { get; } = featureCollection;
    }
}
