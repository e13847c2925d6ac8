/*
 * Catalog entry for a tiled map service, identified by name and URL. The metadata taken from the
 * service description is marked JsonIgnore, so among the members declared here Json.NET writes
 * only Name, URL, DisplayName and CloseButtonVisibility. The constructor shows the close button
 * and hides the tooltip.
 */
using System.Windows;
using Newtonsoft.Json;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel;

namespace WELNEVEL.CatalogModel.Model.TiledMapServiceLayerModel
{
    public class TiledServiceLayer : ArcGISBaseObject
    {

        #region Properties

        //Basic
        public string Name { get; set; }
        public string URL { get; set; }
        public string DisplayName => !string.IsNullOrWhiteSpace(Name) ? Name : URL;
        public Visibility CloseButtonVisibility { get; set; }

        #endregion
        public TiledServiceLayer()
        {
            CloseButtonVisibility = Visibility.Visible;
            // The tooltip starts collapsed; later code decides whether to show it.
            ToolTipVisible = Visibility.Collapsed;
        }

        #region Inherited properties

        //From REST
        [JsonIgnore]
        public string MapName { get; set; }
        [JsonIgnore]
        public string Description { get; set; }
        [JsonIgnore]
        public string CopyrightText { get; set; }
        [JsonIgnore]
        public int SpatialReference { get; set; }

        [JsonIgnore]
        public string Type { get; set; }

        [JsonIgnore]
        public Visibility ToolTipVisible { get; set; }

        [JsonIgnore]
        public double? MinScale { get; set; }
        [JsonIgnore]
        public double? MaxScale { get; set; }

        #endregion
    }
}
