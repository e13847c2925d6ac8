/*
 * Builds a two-way AutoMapper setup between Esri runtime layers and the property models shown in
 * the layer properties grid. It also adds one map from a DB layer to its prop model. The
 * constructor registers every pair and where each Url comes from. It then freezes them into the
 * Mapper instance that callers use for every conversion.
 */
using AutoMapper;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Mapping;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.LayersManagerPlugin.LayerProperties.Model;
using WELNEVEL.LayersManagerPlugin.LayerProperties.Model.Base;
using WELNEVEL.Commons.EsriUtils.LayerUtils;
using WELNEVEL.LayersManagerPlugin.LayerConfiguration;

namespace WELNEVEL.LayersManagerPlugin.LayerProperties
{
    /// <summary>
    /// Holds one AutoMapper instance that the constructor configures once; callers use Mapper to
    /// copy values between an Esri layer and its grid model in either direction.
    /// </summary>
    public class LayerPropMapper : ISingletonService
    {
        public IMapper Mapper { get; set; }

        public LayerPropMapper()
        {

            // Each Esri layer type is paired with its own model both ways. Where no ForMember is
            // given, AutoMapper copies only the properties whose names match on both sides.
            var cfg = new MapperConfiguration(cfg => {
                // layer to props
                cfg.CreateMap<Layer, LayerProp>();
                // props to layer
                cfg.CreateMap<LayerProp, Layer>();

                // Group layers carry no Url, so only the shared LayerProp fields with matching
                // names are copied.
                cfg.CreateMap<Esri.ArcGISRuntime.Mapping.GroupLayer, GroupLayerProp>();
                cfg.CreateMap<GroupLayerProp, Esri.ArcGISRuntime.Mapping.GroupLayer>();

                // Url is read through the GetUrl extension rather than matched by name, so the
                // model's read-only Url shows the layer's source; the reverse map has no such
                // rule.
                cfg.CreateMap<Esri.ArcGISRuntime.Mapping.WmtsLayer, WmtsLayerProp>()
                .ForMember(dest => dest.Url, opt => opt.MapFrom(src => src.GetUrl()));
                cfg.CreateMap<WmtsLayerProp, Esri.ArcGISRuntime.Mapping.WmtsLayer>();

                cfg.CreateMap<Esri.ArcGISRuntime.Mapping.ArcGISVectorTiledLayer, ArcGisVectorTiledLayerProp>()
                .ForMember(dest => dest.Url, opt => opt.MapFrom(src => src.GetUrl()));
                cfg.CreateMap<ArcGisVectorTiledLayerProp, Esri.ArcGISRuntime.Mapping.ArcGISVectorTiledLayer>();

                cfg.CreateMap<Esri.ArcGISRuntime.Mapping.WmsLayer, WmsLayerProp>()
                .ForMember(dest => dest.Url, opt => opt.MapFrom(src => src.GetUrl()));
                cfg.CreateMap<WmsLayerProp, Esri.ArcGISRuntime.Mapping.WmsLayer>();

                cfg.CreateMap<Esri.ArcGISRuntime.Mapping.FeatureLayer, FeatureLayerProp>()
                .ForMember(dest => dest.Url, opt => opt.MapFrom(src => src.GetUrl()));
                cfg.CreateMap<FeatureLayerProp, Esri.ArcGISRuntime.Mapping.FeatureLayer>();

                cfg.CreateMap<Esri.ArcGISRuntime.Mapping.RasterLayer, RasterLayerProp>()
                .ForMember(dest => dest.Url, opt => opt.MapFrom(src => src.GetUrl()));
                cfg.CreateMap<RasterLayerProp, Esri.ArcGISRuntime.Mapping.RasterLayer>();

                cfg.CreateMap<Esri.ArcGISRuntime.Mapping.ArcGISMapImageLayer, ArcGisMapImageLayerProp>()
                .ForMember(dest => dest.Url, opt => opt.MapFrom(src => src.GetUrl()));
                cfg.CreateMap<ArcGisMapImageLayerProp, Esri.ArcGISRuntime.Mapping.ArcGISMapImageLayer>();

                cfg.CreateMap<Esri.ArcGISRuntime.Mapping.ArcGISTiledLayer, ArcGisTiledLayerProp>()
                .ForMember(dest => dest.Url, opt => opt.MapFrom(src => src.GetUrl()));
                cfg.CreateMap<ArcGisTiledLayerProp, Esri.ArcGISRuntime.Mapping.ArcGISTiledLayer>();

                // A vector tiled layer also maps to ArcGisTiledLayerProp, so the model returned
                // depends on the destination type the caller asks for. For example, asking for
                // ArcGisVectorTiledLayerProp uses the earlier pair.
                cfg.CreateMap<Esri.ArcGISRuntime.Mapping.ArcGISVectorTiledLayer, ArcGisTiledLayerProp>()
                .ForMember(dest => dest.Url, opt => opt.MapFrom(src => src.GetUrl()));
                cfg.CreateMap<ArcGisTiledLayerProp, Esri.ArcGISRuntime.Mapping.ArcGISVectorTiledLayer>();

                // A DB point layer is tested with its loader settings, minus the templates.
                cfg.CreateMap<WELNEVEL.LayersManagerPlugin.DBLayers.Model.SqlLayerEx, WELNEVEL.LayersManagerPlugin.DBLayers.Model.SqlLayerProp>();
            })
            ;

            // The mapper is created once here; assigning a new value through the Mapper setter
            // drops these maps.
            Mapper = cfg.CreateMapper();
        }
    }
}
