/*
 * A directory listing of folder names and services; both are null unless set.
 */
using System.Collections.Generic;

namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;

public class ArcGISServerObject
{
    public List<string> Folders { get; set; }
    public List<ArcGISServerService> Services { get; set; }
}
