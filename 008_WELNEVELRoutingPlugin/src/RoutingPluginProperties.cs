/*
 * Holds the routing plugin's settings: route and closest-facility service URLs, impedance and
 * result attribute names, route line styling and notification targets. The constructor hands the
 * logger and service provider to the base class, then fills the settings through SetDefaultValues.
 * Only IsRouteEnabled raises PropertyChanged; the other properties change without notifying
 * listeners. GetPluginInfo looks up the plugin instance through the base class's service provider.
 */
using System;
using System.ComponentModel;
using System.Text.Json.Nodes;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;

namespace WELNEVEL.RoutingPlugin;
public class RoutingPluginProperties : CommonProperties, INotifyPropertyChanged
{
    public RoutingPluginProperties(
        ILogger<CommonProperties> logger,
        IServiceProvider serviceProvider) : base(logger, serviceProvider)
    {
        // Defaults are applied after the base constructor has run, so a new instance starts
        // populated. RoutingNotification is not assigned in SetDefaultValues and keeps the enum's
        // zero value.
        SetDefaultValues();
    }

    [DisplayName("Automatické přiblížení na trasu")]
    [Description("Zapnutí / vypnutí automatického přiblížení na trasu")]
    [Category("Základní")]
    public bool AutoZoomToRoute { get; set; }

    [DisplayName("Šířka automatické trasy")]
    [Description("Tloušťka čáry, která reprezentuje nalezenou automatickou trasu od vozidla k udállosti")]
    [Category("Symbol trasy")]
    public double ClosestFacilitiesWidth { get; set; }
    [DisplayName("Impedance Attribute Length")]
    [Description("výchozí je 'Length'")]
    [Category("Základní")]
    public string ImpedanceAttributeLength { get; set; }
    [DisplayName("Impedance Attribute Time")]
    [Description("výchozí je 'Time'")]
    [Category("Základní")]
    public string ImpedanceAttributeTime { get; set; }
    private bool _isRouteEnabled;
    [DisplayName("Povolit routování")]
    [Description("")]
    [Category("Základní")]
    public bool IsRouteEnabled
    {
        get => _isRouteEnabled;
        // Raises PropertyChanged on every assignment, even when the new value equals the old one.
        // This is the only property here whose changes are announced.
        set
        {
            _isRouteEnabled = value;
            PropertyChanged.Raise(() => IsRouteEnabled);
        }
    }
    [DisplayName("Notifikace nalezení trasy")]
    [Description("")]
    [Category("Hledání nejbližšího")]
    public NotificationTargetEnum NearestInfoTarget { get; set; }
    [DisplayName("Atributu vzdálenost")]
    [Description("Název atributu vzdálenost ve výsledné trase")]
    [Category("Hledání nejbližšího")]
    public string NearestLengthAttribute { get; set; }
    [DisplayName("Maximální počet pro analýzu")]
    [Description("Nastaví maximální počet vstupních prvků použitých pro analýzu nejbližšího objektu")]
    [Category("Hledání nejbližšího")]
    public int NearestMaxCount { get; set; }
    [DisplayName("Atributu čas")]
    [Description("Název atributu čas ve výsledné trase")]
    [Category("Hledání nejbližšího")]
    public string NearestTimeAttribute { get; set; }
    [DisplayName("Služba pro hledaní nejbližších")]
    [Description("URL služby hledání nejbližších objektů - Closest facility")]
    [Category("Hledání nejbližšího")]
    public string NearestUrl { get; set; }
    [DisplayName("Barva trasy")]
    [Description("")]
    [Category("Symbol trasy")]
    public Color RouteColor { get; set; }
    [DisplayName("Šířka trasy")]
    [Description("Tloušťka čáry, která reprezentuje nalezenou trasu")]
    [Category("Symbol trasy")]
    public double RouteWidth { get; set; }
    [DisplayName("Notifikace nalezení trasy")]
    [Category("Notifikace")]
    [Description("Zobrazení notifikace o nalezení trasy")]
    public NotificationTargetEnum RoutingNotification { get; set; }
    [DisplayName("Služba pro routování")]
    [Description("URL routovací služby - Route")]
    [Category("Základní")]
    public string RoutingServerUrl { get; set; }
    [DisplayName("Počet výsledků")]
    [Description("")]
    [Category("Hledání nejbližšího")]
    public int TargetFacilityCount { get; set; }
    /// <summary>
    /// Overrides the base class event, so subscribers through either type see the same
    /// notifications. In this class it is raised only by IsRouteEnabled.
    /// </summary>
    public override event PropertyChangedEventHandler PropertyChanged;

    public override UserControl GetControl()
    {
        return null;
    }

    public override IPluginInfo GetPluginInfo()
    {
        // GetService returns null when RoutingPlugin is not registered, so callers may get no
        // plugin info.
        return ServiceProvider.GetService<RoutingPlugin>();
    }

    public override void SetDefaultValues()
    {
        AutoZoomToRoute = true;
        // Both service URLs point at network-analysis endpoints on the same service. One is used
        // for point-to-point routes, the other for closest-facility searches.
        RoutingServerUrl = @"https://gis.routing.example/arcgis/rest/services/route_service/route_service/NAServer/Route";
        IsRouteEnabled = true;
        NearestMaxCount = 30;
        NearestUrl = @"https://gis.routing.example/arcgis/rest/services/route_service/route_service/NAServer/Closest%20Facility";
        // These names pick fields out of the closest-facility result. The impedance names below
        // name the network cost attributes used for the analysis.
        NearestTimeAttribute = "Total_Time";
        NearestLengthAttribute = "Total_Length";
        NearestInfoTarget = NotificationTargetEnum.Map;
        // Alpha 175 of 255 makes the route line about 69% opaque, so map features under it stay
        // partly visible.
        RouteColor = Color.FromArgb(175, 138, 43, 226);
        // The plain route line is drawn twice as thick as closest-facility routes, at 8 versus 4.
        RouteWidth = 8;
        ClosestFacilitiesWidth = 4;
        // One result by default, so a search returns only the single nearest facility.
        TargetFacilityCount = 1;
        ImpedanceAttributeTime = "Time";
        ImpedanceAttributeLength = "Length";
    }
}
