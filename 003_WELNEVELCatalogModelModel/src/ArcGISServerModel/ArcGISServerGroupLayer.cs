/*
 * A layer that holds child layers in a list created empty, which callers can fill but not replace.
 */
using System.Collections.Generic;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;

namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel;

public class ArcGISServerGroupLayer : ArcGISServerLayer
{
    public ArcGISServerGroupLayer()
    {
        Layers = new List<ArcGISServerLayer>();
    }

    public List<ArcGISServerLayer> Layers { get; private set; }
}
