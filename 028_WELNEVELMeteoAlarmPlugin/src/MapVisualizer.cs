/*
 * Shows meteo alarms on a map as an ArcGIS map image layer built from the view model's settings,
 * plus a graphics overlay that outlines one selected polygon. The view model is fetched from the
 * service provider in OnImportsSatisfied and must be there before Initialize, because layer
 * creation quietly returns without it. Sublayer visibility and the unique-value renderer are
 * applied only once the layer reports Loaded. The renderer colors each area by the largest alarm
 * level in its group. The layer and overlay are moved between the main map plugin and the
 * secondary map. RemoveMeteoAlarmLayer uses the model's IsSecondaryMap flag to decide which map to
 * take them off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.MeteoAlarmPlugin.Model;
using Color = System.Drawing.Color;

namespace WELNEVEL.MeteoAlarmPlugin;

public class MapVisualizer : IPartImportsSatisfiedNotification, INotifyPropertyChanged
{
    private readonly IServiceProvider _serviceProvider;
    private readonly ILogger<MapVisualizer> _logger;

    /// <summary>
    /// Stays null until OnImportsSatisfied runs; most members check it and do nothing when it is
    /// missing.
    /// </summary>
    private MeteoAlarmViewModel _meteoAlarmViewModel;
    private GraphicsOverlay _selectedMeteoAlarmOverlay;
    /// <summary>
    /// Null until CreateMeteoAlarmsLayer gets past its checks; each successful
    /// UpdateMeteoAlarmLayer replaces it with a new instance.
    /// </summary>
    private ArcGISMapImageLayer _meteoAlarmsLayer;

    /// <summary>
    /// These ids are what the maps use to remove the overlay and layer by name, so they must match
    /// the Id given at creation.
    /// </summary>
    private const string SelectedMeteoAlarmOverlayId = "SelectedMeteoAlarmLayer";
    private const string MeteoAlarmsLayerId = "MeteoAlarmsLayer";
    private const string Title = "Výstrahy ČHMÚ";
    private const string ErrInitLayer = "Chyba při inicializaci vrstvy Výstrahy ČHMÚ";

    public ArcGISMapImageLayer MeteoAlarmsLayer => _meteoAlarmsLayer;

    public bool IsMeteoAlarmLayerVisible
    {
        get => _meteoAlarmsLayer?.IsVisible ?? false;
        set
        {
            if (_meteoAlarmsLayer != null)
            {
                _meteoAlarmsLayer.IsVisible = value;
            }

            // The notification is raised even when no layer exists yet, in which case the getter
            // still reads back false.
            PropertyChanged.Raise(() => IsMeteoAlarmLayerVisible);
        }
    }

    public bool IsSelectedOverlayVisible
    {
        get => _selectedMeteoAlarmOverlay?.IsVisible ?? false;
        set
        {
            if (_selectedMeteoAlarmOverlay != null)
            {
                _selectedMeteoAlarmOverlay.IsVisible = value;
            }

            PropertyChanged.Raise(() => IsSelectedOverlayVisible);
        }
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    public MapVisualizer(IServiceProvider serviceProvider, ILogger<MapVisualizer> logger)
    {
        _logger = logger;
        _serviceProvider = serviceProvider;
    }

    public void OnImportsSatisfied()
    {
        _meteoAlarmViewModel = _serviceProvider.GetService<MeteoAlarmViewModel>();
    }

    /// <summary>
    /// Neither object is put on a map here; MoveToMainMap or MoveToSecondaryMap does that
    /// afterwards.
    /// </summary>
    public void Initialize()
    {
        CreateMeteoAlarmsLayer();
        CreateSelectedMeteoAlarmLayer();
    }

    private void CreateSelectedMeteoAlarmLayer()
    {
        _selectedMeteoAlarmOverlay = new GraphicsOverlay()
        {
            Id = SelectedMeteoAlarmOverlayId,
        };
    }

    private void CreateMeteoAlarmsLayer()
    {
        _logger.LogDebug("Try create Meteo Alarm image layer.");

        // Without a LayerID nothing is built, since the Loaded handler reads LayerID.Value; an
        // earlier layer instance, if any, is kept as it was.
        if (_meteoAlarmViewModel == null || _meteoAlarmViewModel.Properties == null ||
            _meteoAlarmViewModel.Properties.LayerID == null) return;

        // MinScale and MaxScale of 0 leave the layer with no scale limits, so it draws at every
        // zoom.
        _meteoAlarmsLayer =
            new ArcGISMapImageLayer(new Uri(_meteoAlarmViewModel.Properties.Url))
            {
                Name = Title,
                Id = MeteoAlarmsLayerId,
                ShowInLegend = false,
                IsVisible = _meteoAlarmViewModel.Properties.LayerVisible,
                MinScale = 0,
                MaxScale = 0,
            };

        // Keeps Properties.LayerVisible in step with the layer, so toggling it on the map also
        // changes the stored setting.
        _meteoAlarmsLayer.PropertyChanged += MeteoAlarmsLayerOnPropertyChanged;
        _meteoAlarmsLayer.Opacity = 0.7;

        // Sublayers can only be configured after loading, so all of that setup lives in this
        // handler.
        _meteoAlarmsLayer.LoadStatusChanged += (sender, args) =>
        {
            //Load successful
            if (args.Status == Esri.ArcGISRuntime.LoadStatus.Loaded)
            {
                var visibleLayers = new List<long>()
                {
                    _meteoAlarmViewModel.Properties.LayerID.Value
                };

                foreach (ArcGISSublayer layer in _meteoAlarmsLayer.Sublayers)
                {
                    if (layer is ArcGISMapImageSublayer imageLayer)
                    {
                        _logger.LogDebug($"Meteo Alarm sublayer {layer.Id} is activated.");
                        // Only the sublayer whose Id equals LayerID stays visible; with LayerID
                        // 14, sublayer 14 is shown and all others are hidden.
                        layer.IsVisible = visibleLayers.Contains(layer.Id);
                        imageLayer.LabelsEnabled = false;
                    }
                }

                _logger.LogDebug("Meteo Alarm layer is loaded.");

                // Called here because SetRenderer looks up the loaded sublayer by LayerID.
                SetRenderer();
            }
            //Load failed
            else if (args.Status == Esri.ArcGISRuntime.LoadStatus.FailedToLoad)
            {
                _logger.LogDebug("Meteo Alarm layer load failed.");
                // A load failure is not retried; it only logs and sends an error notification to
                // the console target.
                _meteoAlarmViewModel?.NotificationManager?.AddNotification(ErrInitLayer, Title,
                    GisCore.PluginInterfaces.NotificationTypeEnum.Error,
                    GisCore.PluginInterfaces.NotificationTargetEnum.Console);
            }
        };
    }

    private void MeteoAlarmsLayerOnPropertyChanged(object sender,
        System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (_meteoAlarmViewModel == null || _meteoAlarmViewModel.Properties == null)
        {
            return;
        }

        if (e.PropertyName == "IsVisible")
        {
            _meteoAlarmViewModel.Properties.LayerVisible = _meteoAlarmsLayer?.IsVisible ?? false;
        }
    }

    /// <summary>
    /// Takes the layer off whichever map holds it and builds a fresh one, but does not put the new
    /// layer on any map.
    /// </summary>
    public void UpdateMeteoAlarmLayer()
    {
        RemoveMeteoAlarmLayer();
        CreateMeteoAlarmsLayer();
    }

    /// <summary>
    /// Builds one UniqueValue per alarm group, matching the group key against the AttributeOrpID
    /// field. Each group is drawn with the largest MeteoAlarmLevel in it, by enum order. For
    /// example, a group keyed 42 holding a low and an extreme alarm is drawn with the extreme
    /// symbol if that value is larger. Areas without a group fall back to DefaultSymbol.
    /// </summary>
    private Renderer GetRenderer()
    {
        UniqueValueRenderer renderer = new UniqueValueRenderer();
        // If no attribute is configured an empty field name is added, so no value will match.
        renderer.FieldNames.Add(_meteoAlarmViewModel?.Properties?.AttributeOrpID ?? string.Empty); //specify field for generating color
        renderer.DefaultSymbol = GetSymbol(MeteoAlarmLevel.NormalLevel);

        _meteoAlarmViewModel?.Model?.GroupMeteoAlarms?.ForEach(g =>
        {
            var level = g.Max(alarmLevel => alarmLevel.Level);
            UniqueValue area = new UniqueValue(GetDescription(level), GetLabel(level),
                GetSymbol(level), g.Key);

            renderer.UniqueValues.Add(area);
        });

        return renderer;
    }

    public void ClearMapTips()
    {
        _selectedMeteoAlarmOverlay?.Graphics.Clear();
    }

    /// <summary>
    /// Does nothing when there is no layer, or no sublayer has the configured LayerID.
    /// </summary>
    public void SetRenderer()
    {
        if (_meteoAlarmsLayer != null)
        {
            var layer = _meteoAlarmsLayer.Sublayers
                .FirstOrDefault(x => x.Id == _meteoAlarmViewModel?.Properties?.LayerID) as ArcGISMapImageSublayer;

            if (layer != null)
            {
                layer.Renderer = GetRenderer();
            }
        }
    }

    private string GetDescription(MeteoAlarmLevel level)
    {
        return GetLabel(level);
    }

    private string GetLabel(MeteoAlarmLevel level)
    {
        return level switch
        {
            MeteoAlarmLevel.NormalLevel => "běžná situace",
            MeteoAlarmLevel.LowLevel => "nizký stupeň nebezpečí",
            MeteoAlarmLevel.HighLevel => "vysoký stupeň nebezpečí",
            MeteoAlarmLevel.ExtremeLevel => "extrémní stupeň nebezpečí",
            _ => "běžná situace"
        };
    }

    /// <summary>
    /// With IsOnlyDanger set, normal and unknown levels get the transparent symbol so only danger
    /// areas show. The flag is read when the renderer is built, so changing it takes effect only
    /// after SetRenderer runs again.
    /// </summary>
    private Symbol GetSymbol(MeteoAlarmLevel level)
    {
        var isOnlyDanger = _meteoAlarmViewModel?.Model?.IsOnlyDanger ?? false;

        return level switch
        {
            MeteoAlarmLevel.NormalLevel => (isOnlyDanger ? Symbols.TransparentSymbol : Symbols.NormalLevelSymbol),
            MeteoAlarmLevel.LowLevel => Symbols.LowLevelSymbol,
            MeteoAlarmLevel.HighLevel => Symbols.HighLevelSymbol,
            MeteoAlarmLevel.ExtremeLevel => Symbols.ExtremeLevelSymbol,
            _ => isOnlyDanger ? Symbols.TransparentSymbol : Symbols.NormalLevelSymbol,
        };
    }


    /// <summary>
    /// Takes the layer and the border overlay off the main map and puts them on the secondary map.
    /// </summary>
    public void MoveToSecondaryMap()
    {
        // Returns without changes when there is no secondary map or no layer yet.
        var secondaryMap = _meteoAlarmViewModel?.SecondaryMap;
        if (secondaryMap == null || _meteoAlarmsLayer == null)
            return;

        _meteoAlarmViewModel.MapPlugin?.RemoveInternalLayer(_meteoAlarmsLayer);
        _meteoAlarmViewModel.MapPlugin?.RemoveMapLayer(SelectedMeteoAlarmOverlayId);
        // The Contains check keeps the layer from being added to the secondary map twice.
        if (!secondaryMap.Layers.Contains(_meteoAlarmsLayer))
            secondaryMap.Layers.Add(_meteoAlarmsLayer);
        secondaryMap.RegisterDynamicLayer(_selectedMeteoAlarmOverlay, Title, 0);
    }

    public void MoveToMainMap()
    {
        // Coming back from the secondary map, the layer and overlay are taken off it first.
        var secondaryMap = _meteoAlarmViewModel?.SecondaryMap;
        // The layer is taken off the secondary map only if it is actually there.
        if (_meteoAlarmsLayer != null && secondaryMap?.Layers.Contains(_meteoAlarmsLayer) == true)
        {
            secondaryMap.Layers.Remove(_meteoAlarmsLayer);
            secondaryMap.RemoveDynamicLayer(SelectedMeteoAlarmOverlayId);
        }

        _meteoAlarmViewModel?.MapPlugin?.RegisterInternalLayer(_meteoAlarmsLayer);
        _meteoAlarmViewModel?.MapPlugin?.RegisterLayer(_selectedMeteoAlarmOverlay);
        // Registering appends to the main map, so layer order is restored by sorting afterwards.
        _meteoAlarmViewModel?.MapPlugin?.SortMapLayers();
    }


    /// <summary>
    /// Draws the outline of a polygon as a cyan polyline two pixels wide, replacing any earlier
    /// outline so only one area is highlighted at a time. Geometry that is not a polygon is
    /// ignored, and any existing outline stays.
    /// </summary>
    public void SetGeometry(Geometry geometry)
    {
        if (geometry is not Polygon polygon)
        {
            return;
        }

        var parts = new List<List<MapPoint>>();

        foreach (var p in polygon.Parts)
        {
            var points = new List<MapPoint>();

            foreach (var pp in p.Points)
            {
                // Each point is rebuilt with the source geometry's spatial reference so the
                // polyline lines up with the polygon.
                points.Add(new MapPoint(pp.X, pp.Y, geometry.SpatialReference));
            }

            parts.Add(points);
        }

        var newLine = new Polyline(parts, geometry.SpatialReference);
        _selectedMeteoAlarmOverlay?.Graphics.Clear();

        var lineGraphic = new Graphic(newLine,
            new SimpleLineSymbol() { Color = Color.Cyan, Width = 2 });
        _selectedMeteoAlarmOverlay?.Graphics.Add(lineGraphic);
    }



    public void RemoveMeteoAlarmLayer()
    {
        // Does nothing until both the model and the layer exist.
        if (_meteoAlarmViewModel == null || _meteoAlarmViewModel.Model == null || _meteoAlarmsLayer == null)
        {
            return;
        }

        // The layer and the overlay are removed, the way they were added, from whichever map the
        // model says is active.
        if (_meteoAlarmViewModel.Model.IsSecondaryMap)
        {
            _meteoAlarmViewModel.SecondaryMap?.Layers.Remove(_meteoAlarmsLayer);
            _meteoAlarmViewModel.SecondaryMap?.RemoveDynamicLayer(SelectedMeteoAlarmOverlayId);
        }
        else
        {
            _meteoAlarmViewModel.MapPlugin?.RemoveInternalLayer(_meteoAlarmsLayer);
            _meteoAlarmViewModel.MapPlugin?.RemoveMapLayer(SelectedMeteoAlarmOverlayId);
        }
    }
}
