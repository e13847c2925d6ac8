/*
 * A layer whose attributes sit in a plain list created empty; unlike the feature layer's
 * collection, it raises no collection notifications.
 */
using System.Collections.Generic;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;

namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel;

public class ArcGISServerMapServerLayer : ArcGISServerLayer
{
    public ArcGISServerMapServerLayer()
    {
        Attributes = new List<LayerAttribute>();
    }

    public List<LayerAttribute> Attributes { get; private set; }
}
