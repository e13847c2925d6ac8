/*
 * Grid model for a WMTS layer: the shared LayerProp fields plus a read-only Url that the mapper
 * fills from GetUrl.
 */
using System.ComponentModel;
using WELNEVEL.LayersManagerPlugin.LayerProperties.Model.Base;

namespace WELNEVEL.LayersManagerPlugin.LayerProperties.Model
{
    public class WmtsLayerProp : LayerProp
    {
        [DisplayName("Url")]
        [Category("Base")]
        [ReadOnly(true)]
        [Description("NELZE EDITOVAT")]
        public string Url { get; set; }
    }
}
