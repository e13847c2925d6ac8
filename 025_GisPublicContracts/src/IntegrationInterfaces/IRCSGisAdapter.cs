/*
 * Declares the calls that report map-side actions and state changes. Most take the same arguments
 * as a delegate in IntegrationEventHandlers, in the same order: NewIkisObjektCreated matches
 * NewObjectHandler, NewRoute matches NewRouteHandler, and InvokeWsdpGenerationCompleted matches
 * WsdpGenerationCompletedHandler. Those delegates type the events of IRCSAdapter.
 */
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using System.Collections.Generic;

namespace GisPublicContracts.IntegrationInterfaces
{
    public interface IRCSGisAdapter
    {
        void NewIcidentCreated(Geometry position, Dictionary<string, string> locationInfo);

        void MoveFeature(DynamicFeature feature, Geometry geometry, Dictionary<string, string> locationInfo);

        void InvokeMenuCommandEvent(DynamicFeature dynamicFeature, long cmdId);

        void InvokeAssignVehicleToIncident(long vehicleId, long incidentId);

        void SelectFeature(Feature feature);

        void NewIkisObjektCreated(Geometry position, long id, Dictionary<string, string> locationInfo);

        void NewTmiCreated(Geometry position, long id, Dictionary<string, string> locationInfo);

        /// <summary>
        /// Unlike NewIkisObjektCreated and NewTmiCreated, the position here is a Point rather than
        /// a Geometry, while NewZpvHandler expects a Geometry.
        /// </summary>
        void NewZpvCreated(Point position, long id, Dictionary<string, string> locationInfo);

        void NewRoute(IEnumerable<Point> stopPoints, IEnumerable<Point> routeVertexes, double routeLength,
            double routeTime, string url, List<Dictionary<string, object>> routeDirections);

        void InvokeGisStarted();

        void InvokePositionClick(double x, double y);

        void InvokeSiren(string address, string type);

        void InvokeVoxSelectedEvent(List<long> vox_device);

        /// <summary>
        /// The Exception argument is passed through unchanged to the ObjectsLoadedHandler
        /// signature.
        /// </summary>
        void InvokeObjectsLoaded(System.Exception exception);

        void InvokeMouseOnOrp(int id);

        void InvokePhoneCall(string number, string description);

        void InvokeWsdpGenerationCompleted(long id, string res, byte[] data, string filePath);

        void InvokeNewFeatureFromMapEvent(double x, double y);

        void InvokeSearchHelper(string screenDeviceName);

        void InvokeMapRendering();

        void InvokeMapRendered();

        void InvokeFeatureSelected(long id);

    }
}
