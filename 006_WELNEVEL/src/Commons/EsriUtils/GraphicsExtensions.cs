/*
 * Copies a Graphic: the geometry is assigned as is, the symbol is cloned when present, and the
 * attributes are copied entry by entry.
 */
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.UI;

namespace WELNEVEL.Commons.EsriUtils
{
    public static class GraphicsExtensions
    {
        public static Graphic Clone(this Graphic graphic)
        {
            var clone = new Graphic
            {
                Geometry = graphic.Geometry,
                Symbol = graphic.Symbol?.Clone()
            };

            foreach (var kv in graphic.Attributes)
            {
                clone.Attributes[kv.Key] = kv.Value;
            }

            return clone;
        }
    }
}
