/*
 * Delegate types for the events declared on IRCSAdapter. Each returns void, so a handler passes
 * nothing back to the code that raises the event. The ones marked from map to ralriro carry a
 * Geometry and a string dictionary of location info, and the object-creating ones add the new
 * object's id.
 */
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using System;
using System.Collections.Generic;

namespace GisPublicContracts.IntegrationInterfaces
{
    public delegate void NewIncidentHandler(Geometry geometry, Dictionary<string, string> locationInfo);//from map to ralriro
    /// <summary>
    /// Besides the moved symbol, its new geometry and the location info, this also passes a second
    /// DynamicFeature, dropSymbol.
    /// </summary>
    public delegate void MoveSymbolHandler(DynamicFeature mapSymbol, Geometry geometry, DynamicFeature dropSymbol, Dictionary<string, string> locationInfo);//from map to ralriro
    public delegate void MenuCommandHandler(DynamicFeature mapSymbol, long id);//from map to ralriro

    public delegate void NewObjectHandler(Geometry geometry, long id, Dictionary<string, string> locationInfo);//from map to ralriro
    public delegate void NewTmiHandler(Geometry geometry, long id, Dictionary<string, string> locationInfo);//from map to ralriro
    public delegate void NewZpvHandler(Geometry geometry, long id, Dictionary<string, string> locationInfo);//from map to ralriro
    /// <summary>
    /// Length and time arrive as plain doubles, and each route direction is an untyped
    /// string-to-object map.
    /// </summary>
    public delegate void NewRouteHandler(IEnumerable<Point> stopPoints, IEnumerable<Point> routeVertexes, double routeLength, double routeTime,
        string streeViewUrl, List<Dictionary<string, object>> routeDirections);//from map to ralriro


    public delegate void PositionClick(double x, double y);

    public delegate void SirenEvent(string address, string type);
    public delegate void VoxSelectedEvent(List<long> vox_device);

    public delegate void ObjectsLoadedHandler(Exception exception);

    public delegate void MouseOnOrpHandler(int orpID);

    /// <summary>
    /// The list is typed as object, so a handler must cast each item itself.
    /// </summary>
    public delegate void OSOSSavedHandler(List<object> GrafikaLists);

    public delegate void PhoneCallHandler(string number, string description);

    /// <summary>
    /// Takes the same four arguments as IRCSGisAdapter.InvokeWsdpGenerationCompleted, in the same
    /// order.
    /// </summary>
    public delegate void WsdpGenerationCompletedHandler(long id, string res, byte[] data, string filePath);

    public delegate void NewFeatureFromMapHandler(double x, double y);

    public delegate void SearchHelperHandler(string screenDeviceName);
}
