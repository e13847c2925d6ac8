// Stand-in for the Esri ArcGIS Maps SDK: a feature table's field looked up by name (null when the table has none of that name).
namespace Esri.ArcGISRuntime.Data;

public partial class FeatureTable
{
    public Field GetField(string fieldName) => Fields.FirstOrDefault(f => f.Name == fieldName);
}
