/*
 * A WMTS service entry holding its URL, its credentials and an observable list of layers, which
 * the constructor creates empty. IsNotLoading starts true and raises the event this class
 * declares.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using WELNEVEL.CatalogModel.Model.CatalogSerializeObjects;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.CatalogModel.Model.WMTSModel
{
    public class WMTSService : BaseCatalogObect, INotifyPropertyChanged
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

        public ObservableCollection<WMTSServiceLayer> Layers { get; set; }

        public string URL { get; set; }
        public string UserName { get; set; }
        public string UserPassword { get; set; }

        public WMTSService()
        {
            Layers = new ObservableCollection<WMTSServiceLayer>();
        }

        /// <summary>
        /// Hides the base event; interface subscribers get IsNotLoading changes, while Alias
        /// changes go only to the hidden base event.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;
    }
}
