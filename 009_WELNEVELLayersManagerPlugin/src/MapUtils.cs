/*
 * Converts between a live ArcGIS Map and a serializable list of file-backed tiled layers, so a
 * local layer setup can be saved and rebuilt. GetLocalLayers scans the basemap, reference and
 * operational collections and keeps only tiled or vector tiled layers whose source is a file. It
 * maps each one to a property object through the supplied mapper. SetLocalLayers turns those
 * objects back into layers through CreateArcGISTiledLayer and puts them back by index.
 * LocalMapConfig bundles the layers with mobile map package settings and writes them as JSON.
 */
using AutoMapper;
using Esri.ArcGISRuntime.Mapping;
using Newtonsoft.Json;
using WELNEVEL.LayersManagerPlugin.LayerProperties;
using WELNEVEL.LayersManagerPlugin.LayerProperties.Model;

namespace WELNEVEL.LayersManagerPlugin
{
    public static class MapUtils
    {
        public static LocalLayer[] GetLocalLayers(this Map map, LayerPropMapper layerPropMapper)
        {
            // Index is taken before the Where filter, so it is the position in the full BaseLayers
            // collection, not among the kept layers: with layers [online, file, file] the results
            // carry indexes 1 and 2. Both tiled kinds are mapped to ArcGisTiledLayerProp.
            var basemapLayers = map.Basemap.BaseLayers.Select((layer, index) => new { Layer = layer, Index = index })
                .Where(x => (x.Layer as ArcGISTiledLayer)?.Source?.IsFile == true ||
                            (x.Layer as ArcGISVectorTiledLayer)?.Source?.IsFile == true)
                .Select(x => new LocalLayer
                {
                    Layer = layerPropMapper.Mapper.Map<ArcGisTiledLayerProp>(x.Layer), Index = x.Index,
                    IsBaseMap = true
                }).ToList();

            var basemapReferenceLayers = map.Basemap.ReferenceLayers.Select((layer, index) => new { Layer = layer, Index = index })
                .Where(x => (x.Layer as ArcGISTiledLayer)?.Source?.IsFile == true ||
                            (x.Layer as ArcGISVectorTiledLayer)?.Source?.IsFile == true)
                .Select(x => new LocalLayer
                {
                    Layer = layerPropMapper.Mapper.Map<ArcGisTiledLayerProp>(x.Layer), Index = x.Index,
                    IsReference = true
                }).ToList();

            var operationalLayers = map.OperationalLayers.Select((layer, index) => new { Layer = layer, Index = index })
                .Where(x => (x.Layer as ArcGISTiledLayer)?.Source?.IsFile == true ||
                            (x.Layer as ArcGISVectorTiledLayer)?.Source?.IsFile == true)
                .Select(x => new LocalLayer
                {
                    Layer = layerPropMapper.Mapper.Map<ArcGisTiledLayerProp>(x.Layer), Index = x.Index,
                    IsOperational = true
                }).ToList();

            // The result lists base layers first, then reference layers, then operational layers,
            // and each entry has exactly one of the three flags set.
            var ret = new List<LocalLayer>();
            ret.AddRange(basemapLayers);
            ret.AddRange(basemapReferenceLayers);
            ret.AddRange(operationalLayers);
            
            return ret.ToArray();
        }

        public static void SetLocalLayers(this Map map, LocalLayer[] localLayers,
            LayerPropMapper layerPropMapper)
        {
            // Each group is restored in array order, so an earlier insert shifts where later
            // indexes land. An index within the current count inserts at that position; a negative
            // index or one past the end (3 on a two-layer collection) appends instead. An entry
            // with several flags is added to each flagged collection, and one whose layer cannot
            // be built is skipped.
            foreach (var layer in localLayers.Where(x => x.IsBaseMap))
                if (CreateArcGISTiledLayer(layer.Layer) is { } basemapLayer)
                {
                    if (layer.Index >= 0 && layer.Index < map.Basemap.BaseLayers.Count)
                        map.Basemap.BaseLayers.Insert(layer.Index, basemapLayer);
                    else
                        map.Basemap.BaseLayers.Add(basemapLayer);
                }

            foreach (var layer in localLayers.Where(x => x.IsReference))
                if (CreateArcGISTiledLayer(layer.Layer) is { } referenceLayer)
                {
                    if (layer.Index >= 0 && layer.Index < map.Basemap.ReferenceLayers.Count)
                        map.Basemap.ReferenceLayers.Insert(layer.Index, referenceLayer);
                    else
                        map.Basemap.ReferenceLayers.Add(referenceLayer);
                }
            
            foreach (var layer in localLayers.Where(x => x.IsOperational))
                if (CreateArcGISTiledLayer(layer.Layer) is { } operationalLayer)
                {
                    if (layer.Index >= 0 && layer.Index < map.OperationalLayers.Count)
                        map.OperationalLayers.Insert(layer.Index, operationalLayer);
                    else
                        map.OperationalLayers.Add(operationalLayer);
                }
        }

        /// <summary>
        /// Picks the vector tiled type when the stored Url contains ".vtpk" and the raster tiled
        /// type otherwise; a missing MaxScale or MinScale becomes 0. Any exception while building,
        /// such as a null prop or Url or a Url that Uri cannot parse, returns null, which
        /// SetLocalLayers skips.
        /// </summary>
        private static Layer CreateArcGISTiledLayer(ArcGisTiledLayerProp layerProp)
        {
            try
            {
                if (layerProp.Url.Contains(".vtpk"))
                    return new ArcGISVectorTiledLayer(new Uri(layerProp.Url))
                    {
                        IsVisible = layerProp.IsVisible,
                        MaxScale = layerProp.MaxScale ?? 0,
                        MinScale = layerProp.MinScale ?? 0,
                        Opacity = layerProp.Opacity,
                        Name = layerProp.Name,
                    };
                return new ArcGISTiledLayer(new Uri(layerProp.Url))
                {
                    IsVisible = layerProp.IsVisible,
                    MaxScale = layerProp.MaxScale ?? 0,
                    MinScale = layerProp.MinScale ?? 0,
                    Opacity = layerProp.Opacity,
                    Name = layerProp.Name,
                };
            }
            catch (Exception e)
            {
                return null;
            }
        }
        
        /// <summary>
        /// One saved layer: its properties, its position in the collection it came from, and flags
        /// saying which collection that is.
        /// </summary>
        public class LocalLayer
        {
            public ArcGisTiledLayerProp? Layer { get; set; } = null;
            public int Index { get; set; }
            public bool IsReference { get; set; } = false;
            public bool IsOperational { get; set; } = false;
            public bool IsBaseMap { get; set; } = false;
        }

        /// <summary>
        /// Root of the saved configuration; its defaults give an empty layer array, an empty
        /// package list and a blank package entry rather than nulls, and ToJson serializes the
        /// whole object with Newtonsoft's default settings.
        /// </summary>
        public class LocalMapConfig
        {
            public LocalLayer[] LocalLayers { get; set; } = Array.Empty<LocalLayer>();
            public MobileMapPackageConfiguration MobileMapPackage { get; set; } = new ();
            public List<MobileMapPackageConfiguration> MobileMapPackages { get; set; } =  new();

            public string ToJson()
            {
                return JsonConvert.SerializeObject(this);
            }
        }
    }

    public class MobileMapPackageConfiguration
    {
        public string FilePath { get; set; }
        public int? Index { get; set; }
        public bool Enabled { get; set; }
        public string GroupLayerName { get; set; }
    }
}
