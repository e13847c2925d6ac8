/*
 * Flattens a WMS layer tree into the names of its leaf layers only, in depth-first order.
 */
using Esri.ArcGISRuntime.Ogc;

namespace WELNEVEL.LayersManagerPlugin.LayerConfiguration;

public class LayerUtils
{
   


    public static List<string> GetAllLayerNames(IReadOnlyList<WmsLayerInfo> layerInfos)
    {
        List<string> layerNames = new List<string>();
        foreach (WmsLayerInfo layerInfo in layerInfos)
        {
            GetLayerNamesRecursive(layerInfo, layerNames);
        }
        return layerNames;
    }

    public static void GetLayerNamesRecursive(WmsLayerInfo subLayer, List<string> layerNames)
    {
        // Only a layer with no sublayers adds its name; for A with children B and C, the list gets
        // B and C but never A.
        if (subLayer.LayerInfos.Count == 0)
        {
            layerNames.Add(subLayer.Name);
        }
        else
        {
            foreach (var sub in subLayer.LayerInfos)
            {
                GetLayerNamesRecursive(sub, layerNames);
            }
        }
    }
}   
