/*
 * Names the variants the application can run as, with Admin as the default value zero; each name
 * after WebRunTime is an alias for Admin, Operator or MapViewer.
 */
namespace WELNEVEL.GisCore
{
    public enum ApplicationType
    {
        Admin,
        Operator,
        MapViewer,
        HermesTrace,
        Combined,
        Orinpo,
        WebRunTime,

        // Names the parts use for the variants above.
        Desktop = Admin, Win = Admin, WPF = Admin, StandAlone = Admin, Standalone = Admin,
        Integration = Operator, Plugin = Operator,
        DataViewer = MapViewer, VIEWER = MapViewer, DispatchOnly = MapViewer
    }
}
