/*
 * Hides layers from sequences by Id and records which layers are flagged internal. Filtered checks
 * only the shared FilterLayers list, and the flag lives in a separate static dictionary, so
 * SetIsInternal alone does not hide a layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Esri.ArcGISRuntime.Mapping;

namespace WELNEVEL.GisCore;

public static class InternalLayerExtensions
{
    public const string InternalGroupLayerId = "_internal";

    public static List<string> FilterLayers = [InternalGroupLayerId];

    private static readonly Dictionary<string, bool> InternalLayersDictionary = new();

    public static List<Layer> Filtered(this IEnumerable<Layer> collection)
    {
        if (collection == null) throw new ArgumentNullException(nameof(collection));

        return collection.Where(x => !FilterLayers.Contains(x.Id)).ToList();
    }

    public static bool GetIsInternal(this Layer layer)
    {
        // Layers that were never flagged return false.
        return InternalLayersDictionary.TryGetValue(layer.Id, out var isInternal) && isInternal;
    }

    public static void SetIsInternal(this Layer layer)
    {
        InternalLayersDictionary[layer.Id] = true;
    }
}
