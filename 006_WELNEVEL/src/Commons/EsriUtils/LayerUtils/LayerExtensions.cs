/*
 * Returns a text naming where an ArcGIS Runtime layer gets its data: the source of each supported
 * service or file layer, the name of a group layer, and a fixed fallback text for any other kind.
 * Exceptions while reading a source are caught and returned as an error text with the exception
 * message, so callers get a string instead of an exception.
 */
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.Security;
using System;

namespace WELNEVEL.Commons.EsriUtils.LayerUtils;

public static class LayerExtensions
{
	public static string GetUrl(this Layer layer)
	{
        try
        {
            if (layer is FeatureLayer featureLayer)
            {
                // The null-forgiving cast throws when the table is not a ServiceFeatureTable, and
                // the catch below turns that into the error text.
                return (featureLayer.FeatureTable as ServiceFeatureTable)!.Source.ToString();
            }
            if (layer is RasterLayer raster)
            {
                return raster.Raster.Path;
            }

            if (layer is WmtsLayer wmts)
            {
                return wmts.Source.ToString();
            }

            if (layer is ArcGISVectorTiledLayer vector)
            {
                return vector.Source.ToString();
            }

            if (layer is ArcGISMapImageLayer arcGisMapImage)
            {
                return arcGisMapImage.Source.ToString();
            }

            if (layer is WmsLayer wms)
            {
                return wms.Source.ToString();
            }

            if (layer is ArcGISTiledLayer arcGisTiledLayer)
            {
                return arcGisTiledLayer.Source.ToString();
            }

            if (layer is GroupLayer groupLayer)
            {
                return groupLayer.Name;
            }

            return "nelze získat";

        }
        catch (Exception e)
        {
            return "CHYBA " + e.Message;
        }	

		
	}
}
