/*
 * Selection and tracking flags that map features expose for binding.
 */
using Esri.ArcGISRuntime.UI.Controls;
using WELNEVEL.Commons.EsriUtils.PointDataCollections;

namespace WELNEVEL.OrGISPlugin.Model;
public interface IMapFeature
{
    bool Selected { get; set; }
    bool Tracked { get; set; }
}
