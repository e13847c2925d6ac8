// Stand-in for the Esri ArcGIS Maps SDK: label definitions of overlays; they keep what they are given, no label is drawn.
using Esri.ArcGISRuntime.Symbology;

namespace Esri.ArcGISRuntime.Mapping.Labeling;

public enum LabelingPlacement { PointBelowCenter, PointCenterCenter }

public abstract class LabelExpression
{
}

public class SimpleLabelExpression(string expression) : LabelExpression
{
    public string Expression { get; } = expression;
}

public class LabelDefinition(LabelExpression expression, TextSymbol textSymbol)
{
    public LabelExpression Expression { get; } = expression;
    public TextSymbol TextSymbol { get; } = textSymbol;
    public LabelingPlacement Placement { get; set; }
    public double OffsetDistance { get; set; }
}
