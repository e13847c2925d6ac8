/*
 * Catalog node for a geocoding service: its type is fixed to GeocodeServer, the address and
 * candidate field lists start empty, and the close button starts collapsed until a caller makes it
 * visible.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;

namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel;

public class ArcGISServerGeocodeService : ArcGISBaseObject
{
    public ArcGISServerGeocodeService()
    {
        AddressFields = new List<string>();
        CandidateFields = new List<string>();
        Type = ServiceTypeEnum.GeocodeServer;
        CloseButtonVisibility = Visibility.Collapsed;
    }

    public string Name { get; set; }

    public ServiceTypeEnum Type { get; private set; }

    public string Url { get; set; }

    public List<string> AddressFields { get; set; }

    /// <summary>
    /// Kept apart from AddressFields; null unless set.
    /// </summary>
    public string SingleLineAddressField { get; set; }

    public List<string> CandidateFields { get; set; }

    public Visibility CloseButtonVisibility { get; set; }

    public string ServiceDescription { get; set; }

    public event PropertyChangedEventHandler PropertyChanged;
}
