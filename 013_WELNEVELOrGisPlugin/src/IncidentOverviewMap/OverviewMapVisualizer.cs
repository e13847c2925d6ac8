/*
 * Owns the three graphics overlays of the overview map, one each for incidents, selected incidents
 * and proximity circles, and forwards layer, zoom and extent requests to the overview map plugin.
 * The constructor merges two resource dictionaries into one. It then creates the circle, incident
 * and selected-incident overlays in that order, and registers each with the plugin as soon as it
 * is built. The overlay properties are the handles OrGisOverviewMap uses to add, clear and toggle
 * graphics.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using GisPublicContracts.Graphic;
using Microsoft.Extensions.Logging;
using System;
using System.Windows;
using WELNEVEL.GisCore.LogHelpers;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.OrGISPlugin.ViewModels;


namespace WELNEVEL.OrGISPlugin.IncidentOverviewMap;

public class OverviewMapVisualizer
{
    private readonly ResourceDictionary _visualizerResourceDictionary;
    //graphic ovelay for inncident display
    public GraphicsOverlay IncidentsGraphicLayer { get; private set; }

    public GraphicsOverlay SelectedIncidentsGraphicLayer { get; private set; }

    //graphic ovelay for display incident proximity distance circle
    public GraphicsOverlay ProximityCircleGraphicLayer { get; private set; }

    private const string IncidentLayerId = "IncidentGraphicsLayer";
    private const string IncidentLayerDisplayName = "IncidentGraphicsLayer";
    private const string SelectedIncidentLayerId = "SelectedIncidentGraphicsLayer";
    private const string SelectedIncidentLayerDisplayName = "SelectedIncidentGraphicsLayer";
    private const string TargetCircleLayerId = "TargetCircleGraphicsLayer";
    private const string TargetCircleLayerDisplayName = "TargetCircleGraphicsLayer";

    private readonly OrGisOverviewMap _orGisOverviewMap;

    private readonly IOverviewMapPlugin _overviewMapPlugin;


    public OverviewMapVisualizer(OrGisOverviewMap orGisOverviewMap, IOverviewMapPlugin overviewMapPlugin)
    {
        _orGisOverviewMap = orGisOverviewMap;
        _overviewMapPlugin = overviewMapPlugin;
        var resourceDictionary = new ResourceDictionary
        {
            Source = new Uri("/GisPublicContracts;component/Graphic/ResourceDictionary.xaml", UriKind.Relative)
        };
        var layerResourceDictionary = new ResourceDictionary
        {
            Source = new Uri(@"/WELNEVEL.OrGISPlugin;component/Graphics/IncidentOverview/ResourceDictionary.xaml", UriKind.Relative)
        };
        _visualizerResourceDictionary = new ResourceDictionary
        {
            MergedDictionaries =
            {
                resourceDictionary,
                layerResourceDictionary                                        
            }

        };
        CreateTargetCircleLayer();
        CreateIncidentLayer();
        CreateSelectedIncidentLayer();
    }

    public void CreateIncidentLayer()
    {
        // The renderer symbol covers graphics without a symbol of their own; OrGisOverviewMap also
        // sets the symbol on each incident graphic, and a graphic's own symbol takes precedence
        // over the renderer.
        IncidentsGraphicLayer = new GraphicsOverlay()
        {
            Id = IncidentLayerId,
            Renderer = new SimpleRenderer()
            {
                Symbol = PublicSymbols.IncidentSimpleSymbol
            }
        };
        RegisterLayer(IncidentsGraphicLayer);
    }

    public void CreateSelectedIncidentLayer()
    {
        SelectedIncidentsGraphicLayer = new GraphicsOverlay()
        {
            Id = SelectedIncidentLayerId,
            Renderer = new SimpleRenderer()
            {
                Symbol = PublicSymbols.SelectedIncidentSimpleSymbol
            }

        };
        RegisterLayer(SelectedIncidentsGraphicLayer);
    }

    public void CreateTargetCircleLayer()
    {
        // No renderer here, so each circle graphic must carry its own symbol, as
        // AddProximityCircle provides.
        ProximityCircleGraphicLayer = new GraphicsOverlay()
        {
            Id = TargetCircleLayerId
        };
        RegisterLayer(ProximityCircleGraphicLayer);
    }


    private static ILogger<OverviewMapVisualizer> _logger = ApplicationLogging.CreateLogger<OverviewMapVisualizer>();
    #region private methods
    /// <summary>
    /// Removes by the overlay Id string, e.g. IncidentGraphicsLayer for the incident overlay.
    /// </summary>
    public void RemoveLayer(string idLayer)
    {
        _overviewMapPlugin.RemoveLayer(idLayer);
    }

    /// <summary>
    /// Each registration re-sorts the plugin's layers and refreshes its extent, so building the
    /// three overlays in the constructor triggers three sorts and three refreshes.
    /// </summary>
    public void RegisterLayer(GraphicsOverlay layer)
    {
        _overviewMapPlugin.RegisterLayer(layer);
        _overviewMapPlugin.SortMapLayers();
        _overviewMapPlugin.RefreshExtent();
    }

    public void ZoomTo(double x, double y, double scale)
    {
        _overviewMapPlugin.ZoomTo(x, y, scale);
    }

    /// <summary>
    /// Always reports true, whatever the plugin does with the extent.
    /// </summary>
    public bool ZoomTo(Envelope extent)
    {
        _overviewMapPlugin.ZoomTo(extent);
        return true;
    }

    public void RefreshExtent()
    {
        _overviewMapPlugin.RefreshExtent();
    }

    #endregion
}
