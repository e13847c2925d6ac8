/*
 * Folder node with child nodes, built either from an absolute address string or from a base
 * address combined with a relative path.
 */
using System;
using System.Collections.ObjectModel;

namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel;

public class ArcGISServerFolder : ArcGISBaseObject
{
    public ArcGISServerFolder(string uri)
    {
        Items = new ObservableCollection<ArcGISBaseObject>();
        Uri = new Uri(uri);
    }

    public ArcGISServerFolder(Uri baseUri, string path)
    {
        Items = new ObservableCollection<ArcGISBaseObject>();
        // With no trailing slash on the base, the path replaces the base's last segment instead of
        // being appended.
        Uri = new Uri(baseUri, path);
    }

    public string Name { get; set; }
    public ObservableCollection<ArcGISBaseObject> Items { get; set; }
    public Uri Uri { get; set; }
}
