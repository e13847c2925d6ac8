using GisPublicContracts;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using GisPublicContracts.IntegrationDTOs.IncidentDTO;
using GisPublicContracts.IntegrationDTOs.Lokalizace;
using GisPublicContracts.IntegrationDTOs.VehicleDTO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Geometry = GisPublicContracts.IntegrationDTOs.GeometryDTO.Geometry;

namespace GisPublicContracts.IntegrationInterfaces
{
    /// <summary>
    /// Contract the dispatch side uses to drive the map component; the events flow from map to
    /// dispatch, the methods from dispatch to map, and most mutators report success as a bool.
    /// </summary>
    public interface IRCSAdapter
    {
        /// <summary>
        /// Raised when a vehicle is dropped onto an incident on the map, carrying only the two ids.
        /// </summary>
        event AssignVehicleToIncidentHandler AssignVehicleToIncident;
        event MoveSymbolHandler MoveSymbol;
        event MenuCommandHandler MenuCommand;

        event NewIncidentHandler NewIncident;

        event NewObjectHandler NewObject;
        event NewTmiHandler NewTmi;
        event NewZpvHandler NewZpv;

        event FeatureSelectedHandler FeatureSelected;

        event EventHandler MapRendering;
        event EventHandler MapRendered;

        event NewRouteHandler NewRouteEvent;

        event EventHandler GisStartedEvent;
        event PositionClick PositionClick;

        event SirenEvent SirenEvent;
        event VoxSelectedEvent VoxSelectedEvent;

        event ObjectsLoadedHandler ObjectsLoaded;
        event OSOSSavedHandler OSOSSaved;

        event MouseOnOrpHandler MouseOnOrpEvent;

        event PhoneCallHandler PhoneCallEvent;

        event WsdpGenerationCompletedHandler WsdpGenerationCompleted;

        event NewFeatureFromMapHandler NewFeatureFromMapEvent;

        event SearchHelperHandler SearchHelperEvent;

        #region ISelectable

        /// <summary>
        /// Selection is keyed by id plus the CLR type, so the same id may exist separately for an
        /// incident and a vehicle.
        /// </summary>
        bool AddToSelect(long id, Type type);
        bool RemoveFromSelect(long id, Type type);
        void ClearSelect();

        #endregion ISelectable

        #region Incident

        bool AddIncident(Incident incident);

        bool RemoveIncident(long id);

        bool UpdateIncident(Incident incident);

        #endregion Incident

        #region ISARVehicle

        bool AddVehicle(Vehicle vehicle);

        bool RemoveVehicle(Vehicle vehicle);

        bool UpdateVehicle(Vehicle vehicle);

        /// <summary>
        /// OtherVehicle shares the AddVehicle and UpdateVehicle names as overloads, but removal
        /// uses a distinct name, RemoveOtherVehicle.
        /// </summary>
        bool AddVehicle(OtherVehicle vehicle);

        bool RemoveOtherVehicle(OtherVehicle vehicle);

        bool UpdateVehicle(OtherVehicle vehicle);

        #endregion ISARVehicle

        #region General Zooming and Panning

        bool ZoomToMapPoint(long id, Type type);

        /// <summary>
        /// Metoda zoomuje do vlastního objektu podle souřadnic, automaticky dopočítává scale na základě vlastního SR
        /// epsg parametr není podporován, bere se ten co se vytáhl z TMAPAGeneral.xml - SpatialReference
        /// </summary>
        bool ZoomToCoordinates(double lon, double lat, int epsg);

        /// <summary>
        /// Metoda zoomuje do vlastního objektu podle souřadnic + scale, scale je brána absolutně, neřídí se podle SR
        /// epsg parametr není podporován, bere se ten co se vytáhl z TMAPAGeneral.xml - SpatialReference
        /// </summary>
        bool ZoomToCoordinatesAndScale(double lon, double lat, double scale, int epsg);

        void ZoomToSelectedItems();

        /// <summary>
        /// Both scales are nullable, so either can be left out.
        /// </summary>
        void ZoomToIncident(long id, double? scale1 = null, double? scale2 = null);

        Task ZoomToFeatures();

        void PanToFeature(long id);

        #endregion General Zooming and Panning

        #region FeatureLayer

        Task AddFeature(Feature feature);

        Task AddFeatures(List<Feature> features);

        void RemoveFeature(long id);

        Task UpdateFeature(Feature feature);

        void SelectFeature(long id, bool isSelected);

        void RemoveAllFeatures();

        #endregion FeatureLayer

        #region ExportMap

        /// <summary>
        /// Width and height are in pixels; dpi scales the rendered image.
        /// </summary>
        Task<BitmapSource> ExportMapScreenshotAsync(int width, int height, int dpi);

        Task<MemoryStream> ExportMapScreenshotToStreamAsync(int width, int height, int dpi);
        /// <summary>
        /// integrationLayers is a flags value, so several export layers combine with bitwise OR,
        /// for example IkisObjektLayer | ZpvLayer = 17.
        /// </summary>
        Task<BitmapSource> ExportMapAsync(int width, int height, int dpi, Point center, double scale, string title, int compositionId, IntegrationExportMapLayers integrationLayers);

        #endregion ExportMap

        #region Movement track / Only for Vehicles

        /// <summary>
        /// Tracking is meant only for vehicles, as the region name states.
        /// </summary>
        bool AddToTrack(long id, Type type);
        bool RemoveFromTrack(long id, Type type);

        void ClearTracked();

        #endregion Movement track / Only for Vehicles

        #region VehicleHistoryTrace

        /// <summary>
        /// trackId keys the drawn trace so ClearVehicleHistoryTrack can remove just that one; add
        /// chooses between appending and replacing.
        /// </summary>
        void ShowVehicleHistoryTrack(IEnumerable<VehicleHistoryPosition> track, long trackId, SolidColorBrush brush, bool add);

        void ClearVehicleHistoryTrack(long trackId);

        void ClearAllVehicleHistoryTrack();

        #endregion VehicleHistoryTrace

        #region Layers

        /// <summary>
        /// Metoda refreshuje feature layer s daným layerem, pokud máte filter aplikovaný na nějakém layeru a potřebujete ho vrátit na výchozí stav
        /// pak toto setovat metodou RefreshFeatureLayer
        /// </summary>
        void RefreshFeatureLayer(IntegrationMapLayers layer);

        /// <summary>
        /// Overload that limits the refresh to one feature of the layer.
        /// </summary>
        void RefreshFeatureLayer(IntegrationMapLayers layer, long featureId);

        /// <summary>
        /// Metoda filtruje feature layer s daným layerem o určitý where clause a zobrazuje jenom featury jejichž where se splňuje
        /// jedná se o absolutní filtr, tudíž jenom takový, zní se nechává 100% viditelnosti featury na jejichž geometrii se where vyhodnocuje.
        /// metoda které se spravuje i viditelnost featury a pokud je featura 100% transparentní nejde zpět filtrem tuto feature stylizovat jinak až do fixu v geoserveru
        /// where clause filtrování je default pro feature layery
        /// pokud chceme stylizovat tak to jde metodou FilterFeatureLayer(IntegrationMapLayers layer, string whereClause, Point center, double radius, bool canUserManipulate)
        /// </summary>
        void FilterFeatureLayer(IntegrationMapLayers layer, string whereClause);

        /// <summary>
        /// filtruje feature layer, tak aby featury které se nacházejí v radiu radius okolo Point center byly viditelné
        /// další mozností je tuto filtraci stylizovat pomocí event FeatureSelected a do naší featury aplikovat individuální stylizaci a to i dále manipulovat s featurou
        /// vraci dle typu Vehicle / IkisObjekt atp
        /// </summary>
        void FilterFeatureLayer(IntegrationMapLayers layer, string whereClause, Point center, double radius, bool canUserManipulate);

        void RemoveFilterFeatureLayer(IntegrationMapLayers layer);

        /// <summary>
        /// nastavuje viditelnost DEKORATIVNÍCH vrstev v parametru layer!!!!! např pro
        /// DecorationLayers
        /// </summary>
        void SetFeatureLayerVisibility(IntegrationMapLayers layer, bool isVisible);

        /// <summary>
        /// vrací info o viditelnosti dekorativnich vrstev !!! DecorationLayers
        /// </summary>
        bool GetFeatureLayerVisibility(IntegrationMapLayers layer);

        /// <summary>
        /// Closes an edit started on the map, identified by feature id.
        /// </summary>
        void NotifyEndFeatureEdit(long id);

        void NotifyEditFeatureMove(long id, Geometry newGeometry);

        #endregion Layers

        #region Drawing

        void DrawLine(IEnumerable<Point> points, SolidColorBrush lineBrush, string labelText, long id);

        void DrawCircle(Point point, int radius, SolidColorBrush circleBrush, string labelText, long id);

        void ClearLine(long id);

        /// <summary>
        /// Parameterless overload clears lines without taking an id, unlike ClearLine(long id).
        /// </summary>
        void ClearLine();

        #endregion Drawing

        #region Telephony

        void ApplyConfiguration(string configuration);
        /// <summary>
        /// Overload that also passes pairs of an int and a string for other vehicle providers.
        /// </summary>
        void ApplyConfiguration(string configuration, System.Tuple<int, string>[] otherVehicleProviders);

        void SetCaller(Caller caller, Lokalizace lokalizace);

        void RemoveCaller(long id);

        /// <summary>
        /// Vraci ID mapy s telefonným hovorem, když je pointa mimo všechny polygony tak -1
        /// </summary>
        int IncidentInsideTelephonyAreaCheck(long incidentId);

        /// <summary>
        /// Unlike the Lokalizace overload, this takes a brush and an optional incident id.
        /// </summary>
        void SetCaller(Caller caller, SolidColorBrush brush, long? incidentId);

        void SetCallerPolygon(Caller caller, Polygon lokalizace);

        void SetCallerCircle(Caller caller, CircleSection lokalizace);

        #endregion Telephony

        #region Routing

        /// <summary>
        /// apikey defaults to an empty string and directions are returned unless turned off; the
        /// result arrives through NewRouteEvent rather than the returned Task.
        /// </summary>
        Task SetRoutingStartEnd(Point start, Point end, IEnumerable<Point> stopPoints, int type, int streetViewWidth, int streetViewHeight,
    bool returnDirections = true, string apikey = "");

        void RemoveRouting();

        /// <summary>
        /// Draws a route computed elsewhere; routeTimeSec is in seconds.
        /// </summary>
        void DrawRoutingStartEnd(Point start, Point end, IEnumerable<Point> route, double routeLength, int routeTimeSec);

        void ShowPlannedRoute(long id, long type);

        void RemovePlannedRoutes();

        #endregion Routing



        #region Crosshair

        /// <summary>
        /// Returns a long from the call; id is passed in and later used to remove the crosshair.
        /// </summary>
        Task<long> SetCrosshairAsync(double x, double y, long id);

        void RemoveCrosshair(long id);

        #endregion Crosshair

        #region Wsdp

        /// <summary>
        /// Completion is reported asynchronously through WsdpGenerationCompleted, not by a return
        /// value.
        /// </summary>
        void GenerateWsdpPdf(WsdpType wsdpType, long id);
        #endregion Wsdp

        #region Ppl

        Task DrawPplAsync(long idJpo);
        void ClearDrawPpl();


        Task DrawPplRoutesAsync(long idPpl, IEnumerable<int> stupne);
        void ClearDrawPplRoutes();

        #endregion Ppl
    }
}
