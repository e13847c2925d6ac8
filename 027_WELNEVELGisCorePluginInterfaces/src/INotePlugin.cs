/*
 * Contract for a note drawing component. It keeps observable selections of polygons and
 * geometries, turns geometries into graphics, creates and selects a graphic at a point, and
 * removes graphics either by selection or by listed id.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  public interface INotePlugin
  {
    ObservableCollection<Polygon> SelectedPolygons { get; }
    ObservableCollection<Geometry> SelectedGeometries { get; }
    string GeometryServiceUrl { get; }

    void CreateGraphicsFromFeatures(IEnumerable<Geometry> geometries);

    void CreateGraphicAndSelectPoint(MapPoint currentPoint);

    void RemoveSelectedGraphics();

    void RemoveGraphics(List<string> listGraphicIDs);
  }
}
