// Stand-in for the Esri ArcGIS Maps SDK: clustering of an overlay's points; it keeps its renderer and labels, nothing is drawn.
using Esri.ArcGISRuntime.Mapping.Labeling;
using Esri.ArcGISRuntime.Symbology;

namespace Esri.ArcGISRuntime.Reduction;

public class ClusteringFeatureReduction(Renderer renderer) : FeatureReduction
{
    public Renderer Renderer { get; set; } = renderer;
    public double Radius { get; set; }
    public bool ShowLabels { get; set; }
    public IList<LabelDefinition> LabelDefinitions { get; } = new List<LabelDefinition>();
}
