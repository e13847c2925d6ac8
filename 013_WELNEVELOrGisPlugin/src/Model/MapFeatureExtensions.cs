/*
 * Turns a map feature into the FeatureInfo record of the integration contracts. The layer is
 * chosen by the feature's runtime type, and the distance is passed as whole metres.
 */
using System;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationInterfaces;
using WELNEVEL.OrGISPlugin.Model.IkisFeatures;

namespace WELNEVEL.OrGISPlugin.Model;

public static class MapFeatureExtensions
{
    /// <summary>
    /// The feature as a nearby object of an incident: its layer, id and distance in metres.
    /// </summary>
    public static FeatureInfo ToFeatureInfo(this MapFeature feature, double distance)
    {
        // The arms are tried in order, and the first matching type wins. Any other feature type
        // falls to FeatureLayer.
        IntegrationMapLayers layer = feature switch
        {
            CampMapTermActionFeature => IntegrationMapLayers.CampLayer,
            MapTermActionFeature => IntegrationMapLayers.TermActionLayer,
            MapFireUnitFeature => IntegrationMapLayers.FireUnitLayer,
            MapZpvFeature => IntegrationMapLayers.ZpvLayer,
            MapPegasFeature => IntegrationMapLayers.PegasLayer,
            MapVoxFeature => IntegrationMapLayers.VoxSireneLayer,
            MapObjektFeature => IntegrationMapLayers.IkisObjektLayer,
            _ => IntegrationMapLayers.FeatureLayer
        };
        // Math.Round rounds midpoints to even by default, so 12.5 m gives 12 and 13.5 m gives 14.
        // The layer is sent as its enum value.
        return new FeatureInfo
        {
            IntegrationMapLayerId = (long)layer,
            Id = feature.Id.ToString(),
            Distance = (long)Math.Round(distance),
            DistanceSpecified = true
        };
    }
}
