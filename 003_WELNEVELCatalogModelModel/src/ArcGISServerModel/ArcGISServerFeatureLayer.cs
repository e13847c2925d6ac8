/*
 * A layer whose attribute list is an observable collection, created empty and never replaced from
 * outside, so bindings see added attributes.
 */
using System.Collections.ObjectModel;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;

namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel;

public class ArcGISServerFeatureLayer : ArcGISServerLayer
{
    public ArcGISServerFeatureLayer()
    {
        Attributes = new ObservableCollection<LayerAttribute>();
    }

    public ObservableCollection<LayerAttribute> Attributes { get; private set; }
}
