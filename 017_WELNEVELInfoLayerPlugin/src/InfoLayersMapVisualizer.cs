/*
 * Draws identify markers in a graphics overlay of its own. When its imports are satisfied, it
 * registers an overlay with the id InfoLayer with the map plugin and loads a pin image from an
 * embedded resource. Graphics are told apart by attribute key. The single graphic carrying "pin"
 * marks the clicked point, and graphics carrying "result" show identified geometry. Each Remove
 * method clears one kind; ClearAll clears both.
 */
using System.Reflection;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.InfoLayerPlugin;

public class InfoLayersMapVisualizer : ISingletonService, IPartImportsSatisfiedNotification
{
    private readonly IServiceProvider _serviceProvider;
    private IMapPlugin _mapPlugin;
    private GraphicsOverlay _infoLayer;
    private PictureMarkerSymbol? _clickPointGraphic;

    public InfoLayersMapVisualizer(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    /// <summary>
    /// Because this method is async void, the caller does not wait for CreateLayers. The overlay is
    /// registered synchronously before the first await, but the pin symbol is set only once the
    /// image has loaded.
    /// </summary>
    public async void OnImportsSatisfied()
    {
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        await CreateLayers();
    }

    private async Task CreateLayers()
    {
        CreateInfoLayer();
        await CreateClickPointGraphic();
    }

    private void CreateInfoLayer()
    {
        _infoLayer = new GraphicsOverlay
        {
            Id = "InfoLayer"
        };
        _mapPlugin.RegisterLayer(_infoLayer);
    }

    private async Task CreateClickPointGraphic()
    {
        // The pin is 30 by 46. An OffsetY of 23, half the height, lifts the image so that its
        // bottom edge, rather than its centre, rests on the point.
        _clickPointGraphic = await GetPictureMarkerSymbol(Assembly.GetAssembly(typeof(InfoLayerPlugin)),
            "WELNEVEL.InfoLayerPlugin.Symbols.info-pin-ai.png", 30, 46,
            0, 23);
    }

    private static async Task<PictureMarkerSymbol?> GetPictureMarkerSymbol(Assembly? assembly, string? image,
        double width,
        double height, double offsetX, double offsetY)
    {
        // Returns null instead of throwing when the assembly or the named resource is missing.
        if (assembly == null)
        {
            return null;
        }

        var stream = assembly.GetManifestResourceStream(image);
        if (stream == null)
        {
            return null;
        }

        var symbol = await PictureMarkerSymbol.CreateAsync(stream);
        symbol.Width = width;
        symbol.Height = height;
        symbol.OffsetX = offsetX;
        symbol.OffsetY = offsetY;
        return symbol;
    }

    public void RemoveClickPoint()
    {
        var graphic = _infoLayer.Graphics.FirstOrDefault(g => g.Attributes.ContainsKey("pin"));
        if (graphic != null)
        {
            _infoLayer.Graphics.Remove(graphic);
        }
    }
    
    public void RemoveResults()
    {
        // The matches are copied with ToList first, because removing from Graphics while
        // enumerating it would fail.
        var graphics = _infoLayer.Graphics.Where(g => g.Attributes.ContainsKey("result")).ToList();
        foreach (var graphic in graphics)
        {
            _infoLayer.Graphics.Remove(graphic);
        }
    }

    public void ShowClickPoint(MapPoint point)
    {
        // Only one pin is kept: an existing pin is moved to the new point, and a new graphic is
        // added only when none exists.
        var graphic = _infoLayer.Graphics.FirstOrDefault(g => g.Attributes.ContainsKey("pin"));
        if (graphic == null)
        {
            var pinGraphic = new Graphic
            {
                Geometry = point, Symbol = _clickPointGraphic
            };
            pinGraphic.Attributes.Add("pin", true);
            _infoLayer.Graphics.Add(pinGraphic);
        }
        else
        {
            graphic.Geometry = point;
        }
    }
    
    /// <summary>
    /// Replaces the result graphics with the geometry, in red, marked by the "result" key.
    /// </summary>
    public void ShowResult(Geometry geometry)
    {
        RemoveResults();
        var line = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, System.Drawing.Color.Red, 3);
        // The symbol follows the geometry type. Points and multipoints get a red circle of size
        // 12, and polylines get the 3-wide red line. Anything else, such as a polygon or envelope,
        // gets a hollow fill outlined with that line.
        var graphic = new Graphic
        {
            Geometry = geometry,
            Symbol = geometry switch
            {
                MapPoint or Multipoint => new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, System.Drawing.Color.Red, 12),
                Polyline => line,
                _ => new SimpleFillSymbol(SimpleFillSymbolStyle.Null, System.Drawing.Color.Red, line)
            }
        };
        graphic.Attributes.Add("result", true);
        _infoLayer.Graphics.Add(graphic);
    }

    public void ClearAll()
    {
        _infoLayer.Graphics.Clear();
    }
}
