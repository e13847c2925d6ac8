namespace WELNEVEL.RALRIROIntegrationPlugin.NamedPipes;

/// <summary>
/// Names of the adapter events (and of the screenshot answer) sent back through the pipe.
/// </summary>
public enum EventMethodEnum
{
    ExportMapScreenshot,
    AssignVehicleToIncident,
    MoveSymbol,
    MenuCommand,
    NewIncident,
    NewObject,
    NewTmi,
    FeatureSelected,
    MapRendering,
    MapRendered,
    NewRouteEvent,
    GisStartedEvent,
    PositionClick,
    SirenEvent,
    ObjectsLoaded,
    OSOSSaved,
    NewZpv,
    MouseOnOrpEvent,
    PhoneCallEvent,
    WsdpGenerationCompleted,
    NewFeatureFromMapEvent,
    SearchHelperEvent
}
