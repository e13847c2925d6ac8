/*
 * A single WMTS layer holding its URL, layer identifier, version, credentials and supported tile
 * matrix set names. Like WMTSService, it declares its own PropertyChanged, which hides the base
 * event; only IsNotLoading raises it, and Alias changes raise only the hidden base event.
 */
using System.Collections.Generic;
using System.ComponentModel;
using WELNEVEL.CatalogModel.Model.CatalogSerializeObjects;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.CatalogModel.Model.WMTSModel
{
    public class WMTSServiceLayer : BaseCatalogObect, INotifyPropertyChanged
    {
        bool _isNotLoading = true;

        public bool IsNotLoading
        {
            get => _isNotLoading;
            set
            {
                _isNotLoading = value;
                PropertyChanged.Raise(() => IsNotLoading);
            }
        }

        //Data
        public string URL { get; set; }
        public string Layer { get; set; }
        public string Version { get; set; }
        public List<string> TileMatrixSets { get; set; }

        //User management
        public string UserName { get; set; }
        public string UserPassword { get; set; }

        public WMTSServiceLayer()
        {
            // Starts as an empty list, so callers can add items without a null check.
            TileMatrixSets = new List<string>();
        }

        //Handling changed properties
        public new event PropertyChangedEventHandler PropertyChanged;
    }
}
