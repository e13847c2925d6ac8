// Stand-in for the Esri ArcGIS Maps SDK: removing the selected vertex or part of the edited geometry; nothing is selected, so nothing is removed.
namespace Esri.ArcGISRuntime.UI.Editing;

public partial class GeometryEditor
{
    public void DeleteSelectedElement() { }
}
