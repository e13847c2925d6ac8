/*
 * Grid model for a raster layer, internal unlike the others, with a read-only Url filled from
 * GetUrl.
 */
using System.ComponentModel;
using WELNEVEL.LayersManagerPlugin.LayerProperties.Model.Base;

namespace WELNEVEL.LayersManagerPlugin.LayerProperties.Model
{
    internal class RasterLayerProp : LayerProp
    {
        [DisplayName("Url")]
        [Category("Base")]
        [ReadOnly(true)]
        [Description("NELZE EDITOVAT")]
        public string Url { get; set; }
    }
}
