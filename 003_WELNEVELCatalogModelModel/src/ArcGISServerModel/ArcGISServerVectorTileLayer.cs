/*
 * Layer type that adds no members; only its type marks vector tiles.
 */
using WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;

namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel;

public class ArcGISServerVectorTileLayer : ArcGISServerLayer
{
}
