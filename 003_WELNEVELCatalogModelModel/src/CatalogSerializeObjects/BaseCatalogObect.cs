/*
 * Common base for catalog entries, holding an alias, a token URL and a network credential; only
 * Alias raises PropertyChanged through the Raise extension.
 */
using System.ComponentModel;
using System.Net;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.CatalogModel.Model.CatalogSerializeObjects
{
    public class BaseCatalogObect : INotifyPropertyChanged

    {
        public string Alias
        {
            get { return _alias; }
            set { _alias = value; PropertyChanged.Raise(() => Alias); }
        }

        /// <summary>
        /// GetTokenUrl and NetworkCredential raise no change notification, so a bound view does not
        /// refresh when they are reassigned.
        /// </summary>
        public string GetTokenUrl { get; set; }

        public NetworkCredential NetworkCredential { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private string _alias;
    }
}
