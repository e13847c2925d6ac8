// Stand-in for the Esri ArcGIS Maps SDK: feature reduction (clustering) of an overlay; it keeps its settings, nothing is drawn.
namespace Esri.ArcGISRuntime.Reduction;

public abstract class FeatureReduction
{
    public bool IsEnabled { get; set; } = true;
}
