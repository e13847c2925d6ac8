/*
 * Puts search results on the map in three graphics overlays: one for shapes, one for point pins
 * and one for coordinate results. OnImportsSatisfied gets the map plugin and the find-address view
 * model from the service provider. It then creates and registers each overlay with its own popup
 * control. Later members dereference these with the null-forgiving operator, so that call must
 * come first. Pins are matched by their "Id" attribute when they are selected or reordered. Zoom
 * calls go to the map plugin and are not awaited.
 */
using Esri.ArcGISRuntime.UI;
using WELNEVEL.SpatialInfoPlugin.Graphics;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.SpatialInfoPlugin.Models;
using WELNEVEL.SpatialInfoPlugin.ViewModels;
using Color = System.Windows.Media.Color;
using Geometry = Esri.ArcGISRuntime.Geometry.Geometry;
using Polygon = Esri.ArcGISRuntime.Geometry.Polygon;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.Commons.EsriUtils.Extensions;
using Esri.ArcGISRuntime.Data;
using WELNEVEL.GisCore.Extensions;
using WELNEVEL.Commons.Utils;

namespace WELNEVEL.SpatialInfoPlugin;

public class MapVisualizer : IPartImportsSatisfiedNotification
{
    private const string CoordsGraphicsLayerDisplayName = "Výsledky hledání souřadnic";
    private const string CoordsGraphicsLayerId = "CoordResults";

    /// <summary>
    /// Map scale used by ZoomToPointFeatures when there is exactly one pin.
    /// </summary>
    private const int MapScalePoint = 20000;

    private const string SpatialInfoResultsMarkersDisplayName = "Výsledky hledání (body)";
    private const string SpatialInfoResultsMarkersId = "SpatialInfoResultsMarkers";
    private const string SpatialInfoResultsShapesDisplayName = "Výsledky hledání";
    private const string SpatialInfoResultsShapesId = "SpatialInfoResultsShapes";
    private readonly IServiceProvider _serviceProvider;
    private FindAddressViewModel? _findAddressViewModel;
    private IMapPlugin? _mapPlugin;
    public MapVisualizer(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public GraphicsOverlay? CoordsGraphicsLayer { get; private set; }
    /// <summary>
    /// Read on each access from the map plugin, so it throws if OnImportsSatisfied has not run yet.
    /// </summary>
    public Esri.ArcGISRuntime.Geometry.SpatialReference? MapSpatialReference => _mapPlugin!.GetSpatialReference();
    public GraphicsOverlay? PointGraphicsLayer { get; private set; }
    public GraphicsOverlay? ShapeGraphicsLayer { get; private set; }

    public void OnImportsSatisfied()
    {
        // GetService returns null when nothing is registered, and the later `!` uses would then
        // throw a NullReferenceException.
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _findAddressViewModel = _serviceProvider.GetService<FindAddressViewModel>();
        // Each Create*Layer call replaces the property, so calling OnImportsSatisfied twice
        // registers a second set of overlays under the same ids.
        CreateShapeLayer();
        CreatePointLayer();
        CreateCoordsLayer();
    }

    private void CreateCoordsLayer()
    {
        CoordsGraphicsLayer = new GraphicsOverlay() { Id = CoordsGraphicsLayerId };
        _mapPlugin!.RegisterLayer(CoordsGraphicsLayer);
        _mapPlugin!.RegisterPopupContent(CoordsGraphicsLayerId, new MaptipControl());
    }

    private void CreatePointLayer()
    {
        PointGraphicsLayer = new GraphicsOverlay() { Id = SpatialInfoResultsMarkersId };
        _mapPlugin!.RegisterLayer(PointGraphicsLayer);
        _mapPlugin!.RegisterPopupContent(SpatialInfoResultsMarkersId, new MaptipControl());
    }

    private void CreateShapeLayer()
    {
        ShapeGraphicsLayer = new GraphicsOverlay() { Id = SpatialInfoResultsShapesId };
        _mapPlugin!.RegisterLayer(ShapeGraphicsLayer);
        _mapPlugin!.RegisterPopupContent(SpatialInfoResultsShapesId, new MaptipControl());
    }
    /// <summary>
    /// Results must hold at least seven entries, because indexes 0, 1, 4 and 6 are copied into
    /// attributes and a shorter list throws.
    /// </summary>
    public void CreateAndAddPoint(FindAddressResult result)
    {
        var pointGraphic = new Esri.ArcGISRuntime.UI.Graphic(result.Geometry,
            Symbols.GetPinSymbol(result.Color, Colors.Transparent, result.Id));
        // SelectPoint and SetZ find this pin again through the "Id" attribute.
        pointGraphic.Attributes["Id"] = result.Id;
        pointGraphic.Attributes["Result0"] = result.Results[0];
        pointGraphic.Attributes["Result1"] = result.Results[1];
        pointGraphic.Attributes["ResultsString"] = result.ResultsString;
        pointGraphic.Attributes["Result6"] = result.Results[6];
        pointGraphic.Attributes["Result4"] = result.Results[4];
        // The geometry passed to the constructor is replaced here by a point built from X and Y.
        pointGraphic.Geometry = new MapPoint(result.X, result.Y);

        PointGraphicsLayer!.Graphics.Add(pointGraphic);
    }

    public void PanTo(MapPoint location)
    {
        _mapPlugin!.PanTo(location);
    }

    public void SelectPoint(FindAddressResult? result, bool select = true)
    {
        if (result == null)
            return;

        // Only the first pin whose "Id" matches is changed, and the method does nothing if no pin
        // matches.
        var graphic = PointGraphicsLayer!.Graphics.FirstOrDefault(graphic =>
            graphic.Attributes.ContainsKey("Id") && graphic.Attributes["Id"] == result.Id);

        if (graphic == null)
            return;

        if (select)
        {
            // A selected pin is redrawn with the view model's highlight colour as its second
            // colour and raised to ZIndex 100, so it draws above unselected pins at 0.
            graphic.Symbol = Symbols.GetPinSymbol(result.Color,
                _findAddressViewModel!.Properties.HighlightSymbolColor, result.Id);
            graphic.Attributes["selected"] = true;
            graphic.ZIndex = 100;
            return;
        }

        // Deselecting restores the transparent second colour and ZIndex 0, the same symbol
        // CreateAndAddPoint gives.
        graphic.Symbol = Symbols.GetPinSymbol(result.Color, Colors.Transparent, result.Id);
        graphic.Attributes["selected"] = false;
        graphic.ZIndex = 0;
    }

    public void SetCoordsLayerVisibility(bool isVisible)
    {
        CoordsGraphicsLayer!.IsVisible = isVisible;
    }

    public void SetLayerVisibility(bool isVisible)
    {
        PointGraphicsLayer!.IsVisible = isVisible;
        ShapeGraphicsLayer!.IsVisible = isVisible;
    }

    public void SetZ(FindAddressResult selectedFindAddressResult)
    {
        // Every raised pin is first reset to 0, so at most one pin ends up at ZIndex 100.
        PointGraphicsLayer!.Graphics.Where(graphic => graphic.ZIndex != 0).ForEach(graphic =>
        {
            graphic.ZIndex = 0;
        });

        // This looks for the "Id" attribute set by CreateAndAddPoint and compares values.
        var gr = PointGraphicsLayer!.Graphics.FirstOrDefault(graphic =>
            (graphic.Attributes.ContainsKey("Id") && Equals(graphic.Attributes["Id"], selectedFindAddressResult.Id)));
        if (gr != null)
            gr.ZIndex = 100;
    }

    public void ZoomTo(Esri.ArcGISRuntime.UI.Graphic g)
    {
        if (g.Geometry == null)
            return;

        // The extent is passed through Expand with 1.2 before the zoom, and the returned task is
        // discarded.
        var envelope = g.Geometry.Extent;
        envelope = envelope.Expand(1.2);

        _ = _mapPlugin!.ZoomToAsync(envelope);
    }

    public void ZoomTo(MapPoint point)
    {
        if (point == null)
            return;

        // Zooms with a fixed 10000 as the third argument, unlike the MapScalePoint value used in
        // ZoomToPointFeatures.
        _ = _mapPlugin!.ZoomToAsync(point.X, point.Y, 10000);
    }

    public void ZoomToFullExtent()
    {
        _ = _mapPlugin!.ZoomToAsync(_mapPlugin.GetExtent());
    }

    public void ZoomToPointFeatures()
    {
        // A null overlay makes this comparison false, so control falls to the extent branch, where
        // the null-conditional calls pass null.
        if (PointGraphicsLayer?.Graphics.Count == 1)
        {
            var pointGraphic = PointGraphicsLayer.Graphics[0].Geometry?.AsPoint();
            // A single pin lying on either axis (X or Y of 0) is skipped and no zoom happens.
            if (pointGraphic != null && Math.Abs(pointGraphic.X) > 0 && Math.Abs(pointGraphic.Y) > 0)
                _ = _mapPlugin?.ZoomToAsync(pointGraphic.X, pointGraphic.Y, MapScalePoint);
        }
        else
        {
            // With zero or several pins the map zooms to the overlay's whole extent after Expand.
            _ = _mapPlugin?.ZoomToAsync(PointGraphicsLayer?.Extent?.Expand());
        }
    }
    public void CreateGraphicForGeometry(FindAddressResult addressResult)
    {
        var graphic = new Esri.ArcGISRuntime.UI.Graphic { Geometry = addressResult.Geometry };
        // The symbol is chosen by geometry type: a 10-size marker for points, a 5-wide line for
        // polylines, a fill with a black 2-wide outline for polygons.
        if (addressResult.Geometry is MapPoint)
        {
            graphic.Symbol = new SimpleMarkerSymbol
            {
                Color = addressResult.GraphicsColor.ToColor(),
                Size = 10
            };
        }
        else if (addressResult.Geometry is Polyline)
        {
            graphic.Symbol = new SimpleLineSymbol
            {
                Color = addressResult.GraphicsColor.ToColor(),
                Width = 5
            };
        }
        else if (addressResult.Geometry is Polygon)
        {
            graphic.Symbol = new SimpleFillSymbol
            {
                Color = addressResult.GraphicsColor.ToColor(),
                Outline = new SimpleLineSymbol
                {
                    Color = Colors.Black.ToColor(),
                    Width = 2
                }
            };
        }

        // Any other geometry type is still added here, but without a symbol.
        ShapeGraphicsLayer!.Graphics.Add(graphic);
    }
}
