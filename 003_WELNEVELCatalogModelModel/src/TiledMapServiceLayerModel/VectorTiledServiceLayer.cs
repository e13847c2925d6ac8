/*
 * Catalog entry for a vector tiled service, declared with the same shape as TiledServiceLayer. Its
 * REST-derived metadata carries JsonIgnore, so of the members declared here only Name, URL,
 * DisplayName and CloseButtonVisibility reach Json.NET output. A new instance has a visible close
 * button and a collapsed tooltip.
 */
using System.Windows;
using Newtonsoft.Json;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel;

namespace WELNEVEL.CatalogModel.Model.TiledMapServiceLayerModel
{
    public class VectorTiledServiceLayer : ArcGISBaseObject
    {

        #region Properties

        //Basic
        public string Name { get; set; }
        public string URL { get; set; }
        /// <summary>
        /// Shows Name unless it is null, empty or whitespace, in which case URL is shown instead,
        /// and that may itself be null.
        /// </summary>
        public string DisplayName => !string.IsNullOrWhiteSpace(Name) ? Name : URL;
        public Visibility CloseButtonVisibility { get; set; }

        #endregion
        public VectorTiledServiceLayer()
        {
            CloseButtonVisibility = Visibility.Visible;
            // Both visibilities are set here rather than left at their defaults.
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
