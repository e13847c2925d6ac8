/*
 * Turns the model's features into map graphics. OnImportsSatisfied resolves the map plugin and
 * model, then builds a graphics overlay with clustering and registers it. A popup control is
 * registered under the same id. UpdateJsdiGraphicsAsync empties the overlay and builds one point
 * per feature in parallel. Each point gets an icon chosen by its category code and a copy of
 * selected properties as attributes. JsdiGraphicsLayer is also the binding source for the menu
 * checkbox's IsVisible.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using Esri.ArcGISRuntime.ArcGISServices;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Mapping.Labeling;
using Esri.ArcGISRuntime.Reduction;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.JsdiPlugin.DTOs;
using WELNEVEL.JsdiPlugin.Graphics;
using WELNEVEL.JsdiPlugin.Model;

namespace JsdiPlugin;

public class MapVisualizer : INotifyPropertyChanged, IPartImportsSatisfiedNotification
{
    /// <summary>
    /// Null until OnImportsSatisfied has created it.
    /// </summary>
    public GraphicsOverlay JsdiGraphicsLayer { get; private set; }

    private const int DefaultSpatialReference = 102067;
    /// <summary>
    /// The same id ties the overlay to its popup content registration.
    /// </summary>
    private const string JsdiGraphicsLayerId = "JsdiGraphicsLayer";

    private readonly ILogger<MapVisualizer> _logger;
    private readonly IServiceProvider _serviceProvider;

    private IMapPlugin _mapPlugin;
    private JsdiModel _jsdiModel;
    
    // cached ressource dictionary
    private readonly ResourceDictionary _visualizerResourceDictionary;

    public event PropertyChangedEventHandler PropertyChanged;
    
    public MapVisualizer(IServiceProvider serviceProvider, ILogger<MapVisualizer> logger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;

        // A relative pack URI into this plugin's assembly. The dictionary is merged into an empty
        // one rather than used directly.
        ResourceDictionary resourceDictionary = new ResourceDictionary
        {
            Source = new Uri("/WELNEVEL.JsdiPlugin;component/Graphics/ResourceDictionary.xaml", UriKind.Relative)
        };
        _visualizerResourceDictionary = new ResourceDictionary();
        _visualizerResourceDictionary.MergedDictionaries.Add(resourceDictionary);
    }

    public void OnImportsSatisfied()
    {
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _jsdiModel = _serviceProvider.GetService<JsdiModel>();
        
        // Not awaited, but the method contains no await, so it completes before returning.
        CreateJsdiGraphicsOverlay();
    } //OnImportsSatisfied

    private async Task CreateJsdiGraphicsOverlay()
    {
        JsdiGraphicsLayer = new GraphicsOverlay { Id = JsdiGraphicsLayerId };
        
        SetUpClustering();

        _mapPlugin.RegisterPopupContent(JsdiGraphicsLayerId, new JsdiControl());
        _mapPlugin.RegisterLayer(JsdiGraphicsLayer);
    }
    
    private void SetUpClustering()
    {
        // Renders each cluster as a 25-point circle with a width-4 red outline over a translucent
        // light fill.
        var renderer = new Esri.ArcGISRuntime.Symbology.SimpleRenderer
        {
            Symbol = new SimpleMarkerSymbol
            {
                Style = SimpleMarkerSymbolStyle.Circle,
                Color = Color.FromArgb(204, 249, 234, 232),
                Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.IndianRed, 4),
                Size = 25
            }
        };
        
        // Points that lie within a radius of 120 screen units are grouped into one cluster.
        var clusteringReduction = new ClusteringFeatureReduction(renderer)
        {
            Radius = 120,
            ShowLabels = true
        };
        
        // Set up a label definition style for the reduction
        LabelExpression expression = new SimpleLabelExpression("[cluster_count]");

        // The cluster's member count is drawn in bold black 12-point text, centred on the circle.
        TextSymbol textSymbol = new TextSymbol
        {
            Color = Color.Black,
            Size = 12,
            FontWeight = Esri.ArcGISRuntime.Symbology.FontWeight.Bold
        };

        LabelDefinition labelDefinition = new LabelDefinition(expression, textSymbol)
        {
            Placement = LabelingPlacement.PointCenterCenter
        };

        clusteringReduction.LabelDefinitions.Add(labelDefinition);
        JsdiGraphicsLayer.FeatureReduction = clusteringReduction;
    }
    
    /// <summary>
    /// The attribute keys keep a "properties." prefix, mirroring the DTO path.
    /// </summary>
    private void SetJsdiPointGraphicAttributes(Graphic jsdiGraphic, JsdiFeatureDTO jsdiItem)
    {
        jsdiGraphic.Attributes["properties.msg_mtime_tsta"] = jsdiItem.properties.msg_mtime_tsta;
        jsdiGraphic.Attributes["properties.msg_mtime_tsto"] = jsdiItem.properties.msg_mtime_tsto;
        jsdiGraphic.Attributes["properties.Type"] = jsdiItem.properties.Type;
        jsdiGraphic.Attributes["properties.msg_mtxt"] = jsdiItem.properties.msg_mtxt;
        jsdiGraphic.Attributes["properties.fcode_id"] = jsdiItem.properties.fcode_id;
    }

    /// <summary>
    /// Loads the marker symbol for a JSDI category from the embedded image resources.
    /// </summary>
    /// <param name="fcode_id">Category code of the JSDI message</param>
    /// <returns>PictureMarkerSymbol for the category, or null when no image is found</returns>
    private PictureMarkerSymbol GetPictureMarkerSymbolFromResources(int? fcode_id)
    {
        // A missing code yields no symbol; the caller then falls back to image 0.
        if (!fcode_id.HasValue) 
            return null;
        
        //Specific logic to handle image of JSDI Style 21
        if (fcode_id == 21)
            fcode_id = 12;
        
        // The resource name is built from the code, for example 7 → "...JsdiImages.7.png". A
        // missing resource gives a null stream.
        using var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream($"WELNEVEL.JsdiPlugin.Images.JsdiImages.{fcode_id}.png");

        if (resourceStream == null)
        {
            return null;
        }
        byte[] resourceArray;
        // The image is copied into a byte array for RuntimeImage, so the resource stream can be
        // disposed when the method returns.
        using (var memoryStream = new MemoryStream())
        {
            resourceStream.CopyTo(memoryStream);
            resourceArray = memoryStream.ToArray();
        }

        return new PictureMarkerSymbol(new RuntimeImage(resourceArray));
    }

    public async Task UpdateJsdiGraphicsAsync()
    {
        // The overlay stays empty while the new list is built.
        JsdiGraphicsLayer.Graphics.Clear();

        var jsdiGraphicsList = new System.Collections.Generic.List<Graphic>();

        // Items are processed concurrently, and each one reloads its icon resource.
        await Parallel.ForEachAsync(_jsdiModel.HandledJsdi, async (jsdiItem, cancellation) =>
        {
            
            // Index 0 is taken as x and index 1 as y, in the map's spatial reference. When
            // _mapPlugin is null, the spatial reference is null.
            MapPoint pointGeometry = new MapPoint(jsdiItem.geometry.coordinates[0], jsdiItem.geometry.coordinates[1],
                _mapPlugin?.GetSpatialReference());

            var jsdiGraphic = new Graphic()
            {
                Geometry = pointGeometry,
                Symbol = GetPictureMarkerSymbolFromResources(jsdiItem.properties.fcode_id) ?? GetPictureMarkerSymbolFromResources(0)

            };
                      
            SetJsdiPointGraphicAttributes(jsdiGraphic, jsdiItem);

            // List<T> is not thread-safe, so the parallel workers serialize their adds.
            lock (jsdiGraphicsList)
            {
                jsdiGraphicsList.Add(jsdiGraphic);
            }
        });
        
        // All graphics are added in one batch. Because of the parallel loop, their order need not
        // match the model's.
        JsdiGraphicsLayer.Graphics.AddRange(jsdiGraphicsList);
    }
}
