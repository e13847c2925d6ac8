using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Newtonsoft.Json;
using WELNEVEL.CatalogModel.Common;
using WELNEVEL.CatalogModel.Model.CatalogSerializeObjects;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.CatalogModel.Model.WMSModel
{
    /// <summary>
    /// Json.NET writes every public property of this class, including UserName and UserPassword as
    /// plain strings. The class declares a new PropertyChanged event that hides the one in
    /// BaseCatalogObect and re-implements INotifyPropertyChanged, so handlers attached through the
    /// interface receive IsNotLoading changes but not the Alias changes raised on the base event.
    /// </summary>
    [JsonObject]
    public class WMSServiceLayer : BaseCatalogObect, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts true, so a new layer counts as not loading until code sets it to false.
        /// </summary>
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
        /// <summary>
        /// Created empty in the constructor, so SubLayers and Styles are non-null unless something
        /// replaces them.
        /// </summary>
        public ObservableCollection<WmsSubLayer> SubLayers { get; set; }
        public string Version { get; set; }

        //User management
        public string UserName { get; set; }
        public string UserPassword { get; set; }

        //Operations
        public string FeatureInfoFormat { get; set; }

        //Styles
        public List<string> Styles { get; set; }

        public WMSServiceLayer()
        {
            SubLayers = new ObservableCollection<WmsSubLayer>();
            Styles = new List<string>();
        }

        //Handling changed properties
        public new event PropertyChangedEventHandler PropertyChanged;
    }
}
