/*
 * Draws power-outage data on the map, using three graphics overlays built from the model's
 * collections and two map image layers loaded from URLs in the plugin properties.
 * OnImportsSatisfied resolves the map plugin, model and properties from the service provider, and
 * Initialize must run after it to create and register the overlays and to subscribe to model and
 * property events. When the model's collections change, the matching overlay is cleared and
 * redrawn. Property updates recreate or remove the image layers. SetRenderer stores a sublayer id
 * and renderer, and RefreshActiveLayer applies them to the service layer, also again once that
 * layer finishes loading.
 */
using System.Collections.Specialized;
using System.Drawing;
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.Terinos.ENOutages;
using Color = System.Drawing.Color;
using Symbol = Esri.ArcGISRuntime.Symbology.Symbol;

namespace WELNEVEL.ENOutagesPlugin;

public class MapVisualizer : IPartImportsSatisfiedNotification
{
    /// <summary>
    /// Well-known ID of the spatial reference given to every MapPoint this class creates; it is
    /// resolved once in OnImportsSatisfied.
    /// </summary>
    public const int DefaultSpatialReferenceWkid = 102067;

    /// <summary>
    /// Only stores dependencies; the services are resolved later in OnImportsSatisfied, so the
    /// class can be constructed before the map plugin exists.
    /// </summary>
    public MapVisualizer(IServiceProvider serviceProvider, ILogger<MapVisualizer> logger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
    }

    /// <summary>
    /// Handles the IPartImportsSatisfiedNotification.OnImportsSatisfied event. Executes after GisCore loaded map.
    /// </summary>
    public void OnImportsSatisfied()
    {
        // GetService returns null for unregistered services, so every later use of these three
        // fields either checks for null or assumes this resolution succeeded.
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _model = _serviceProvider.GetService<Model>();
        _properties = _serviceProvider.GetService<ENOutagesPluginProperties>();

        _defaultSpatialReference = SpatialReference.Create(DefaultSpatialReferenceWkid);
    }

    /// <summary>
    /// Создание слоев карт
    /// </summary>
    public void Initialize()
    {
        // Overlays are registered only if the map plugin was resolved; the event handlers below
        // dereference these overlays with "!", so they must exist before any collection change
        // arrives.
        CreateDVyDetailLayer();
        CreateDObnDetailLayer();
        CreateDatagramLayer();

        if (_model != null)
        {
            // Subscribing only after the overlays exist ensures the redraw handlers never run
            // against a null overlay.
            _model.UzemniAgregace.CollectionChanged += UzemniAgregace_CollectionChanged;
            _model.MistoInExtent.CollectionChanged += MistoInExtent_CollectionChanged;
        }

        if (_properties != null)
        {
            _properties.CommonPropertiesUpdated += PropertiesOnCommonPropertiesUpdated;
        }
    }

    private void CreateDatagramLayer()
    {
        _kartogramLayer = new GraphicsOverlay { Id = "_kartogramLayer" };
        _mapPlugin?.RegisterLayer(_kartogramLayer);
    }

    private void CreateDObnDetailLayer()
    {
        _dObnDetailLayer = new GraphicsOverlay { Id = "_dObnDetailLayer" };
        _mapPlugin?.RegisterLayer(_dObnDetailLayer);
    }

    private void CreateDVyDetailLayer()
    {
        _dVypDetailLayer = new GraphicsOverlay { Id = "_dVypDetailLayer" };
        _mapPlugin?.RegisterLayer(_dVypDetailLayer);
    }

    /// <summary>
    /// Создает слой для отображения данных Distributors online-сервиса
    /// </summary>
    private void CreateDistributorsLayer()
    {
        // Recreating on every call replaces any earlier instance, so repeated property updates do
        // not stack duplicate layers on the map.
        if (_distributorsLayer != null)
        {
            _mapPlugin?.RemoveInternalLayer(_distributorsLayer);
        }

        _logger.LogDebug("Try create Distributors image layer.");

        // With no URL configured, nothing new is built and the method stops after the removal
        // above.
        if (string.IsNullOrWhiteSpace(_properties?.DistributorsLayerUrl)) return;

        _distributorsLayer = new ArcGISMapImageLayer(new Uri(_properties.DistributorsLayerUrl))
                             {
                                 Name = "Enoutages - distribuce",
                                 Id = "DistributorsLayer",
                                 ShowInLegend = false,
                                 IsVisible = _model is { IsEnabled: true, ShowDistributors: true },
                                 Opacity = 0.6
                             };

        _mapPlugin?.RegisterInternalLayer(_distributorsLayer);
        _distributorsLayer.LoadStatusChanged += (sender, args) =>
                                                {
                                                    if (args.Status == LoadStatus.Loaded)
                                                    {
                                                        _logger.LogDebug("Distributors layer is loaded.");
                                                    }
                                                    else if (args.Status == LoadStatus.FailedToLoad)
                                                    {
                                                        _logger.LogDebug("Distributors layer load failed.");
                                                    }
                                                };
    }

    /// <summary>
    /// Создает слой карты
    /// </summary>
    private void CreateServiceLayer()
    {
        // As with the distributors layer, the previous instance is removed first so each refresh
        // leaves at most one service layer registered.
        if (_serviceLayer != null)
        {
            _mapPlugin?.RemoveInternalLayer(_serviceLayer);
        }

        _logger.LogDebug("Try create Service image layer.");

        if (string.IsNullOrWhiteSpace(_properties?.ServiceUrl)) return;


        _serviceLayer = new ArcGISMapImageLayer(new Uri(_properties.ServiceUrl))
                        {
                            Name = "Enoutages - sluzba",
                            Id = "EnoutagesLayer",
                            ShowInLegend = false,
                            IsVisible = _model is { IsEnabled: true, ShowDetail: false } && (_model.ShowDVyp || _model.ShowDObn),
                            Opacity = 0.7
                        };

        _mapPlugin?.RegisterInternalLayer(_serviceLayer);
        _serviceLayer.LoadStatusChanged += (sender, args) =>
                                           {
                                               if (args.Status == LoadStatus.Loaded)
                                               {
                                                   // Reapplies the active sublayer and renderer chosen
                                                   // by SetRenderer, so a choice made before loading
                                                   // still reaches the sublayers present once the layer
                                                   // has loaded.
                                                   RefreshActiveLayer();
                                                   _logger.LogDebug("Service layer is loaded.");
                                               }
                                               else if (args.Status == LoadStatus.FailedToLoad)
                                               {
                                                   _logger.LogDebug("Service layer load failed.");
                                               }
                                           };
    }

    /// <summary>
    /// Maps a total percentage to a colour band: below 25 blue, 25 to 50 green, 50 to 75 yellow, 75
    /// and above red; for example 60 gives yellow. Only NaN, which fails every comparison, reaches
    /// Symbols.Default.
    /// </summary>
    private Symbol? GetSymbol(double procVypCelk)
    {
        if (procVypCelk < 25) return Symbols.Blue;
        if (procVypCelk >= 25 && procVypCelk < 50) return Symbols.Green;
        if (procVypCelk >= 50 && procVypCelk < 75) return Symbols.Yellow;
        if (procVypCelk >= 75) return Symbols.Red;

        return Symbols.Default;
    }

    /// <summary>
    /// Обработка изменения свойств плагина
    /// </summary>
    private void PropertiesOnCommonPropertiesUpdated()
    {
        // A null properties or model object does not count as disabled, because null compared with
        // false is false; in that case both layers are rebuilt.
        if (_properties?.EnabledPlugin == false || _model?.IsEnabled == false)
        {
            RemoveServiceLayer();
            RemoveDistributorsLayer();
            return;
        }

        CreateServiceLayer();
        CreateDistributorsLayer();
    }

    private void RemoveDistributorsLayer()
    {
        if (_distributorsLayer != null)
        {
            // Removes by Id through the map plugin, which is dereferenced with "!" here, unlike
            // ClearDynamicLayers where a null plugin is skipped.
            _mapPlugin!.RemoveMapLayer(_distributorsLayer.Id!);
        }
    }

    private void RemoveServiceLayer()
    {
        if (_serviceLayer != null)
        {
            _mapPlugin!.RemoveMapLayer(_serviceLayer.Id!);
        }
    }

    private void UzemniAgregace_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        UpdateDatagramLayer();
    }

    private void MistoInExtent_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Both detail overlays are drawn from the same MistoInExtent set; UpdateVisibilityLayers
        // decides which of the two is shown.
        UpdateDObnDetailLayer();
        UpdateDVyDetailLayer();
    }

    private void UpdateDatagramLayer()
    {
        // Cleared before the null check so that a missing model leaves an empty overlay rather
        // than stale graphics.
        _kartogramLayer!.Graphics.Clear();

        if (_model == null)
            return;

        // Each aggregate gets a z-index 10 higher than the one before (10, 20, 30, ...), so later
        // items in the collection draw above earlier ones.
        var zIndex = 0;
        foreach (var ua in _model.UzemniAgregace)
        {
            var perTrendGraphic = new CompositeSymbol();
            zIndex += 10;

            // A translucent black circle, slightly larger than the fill circle and offset down and
            // to the right, is drawn first so it sits beneath the fill as a shadow.
            var backgroundSym = new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, Color.FromArgb(60, Color.Black), 62)
                                {
                                    OffsetX = 3,
                                    OffsetY = -3
                                };

            // Symbols inside a CompositeSymbol draw in the order they are added, so the sequence
            // below sets the stacking: shadow, fill, label background, count, trend.
            perTrendGraphic.Symbols.Add(backgroundSym);

            var fillColor = GetKartogramFillColor(ua);
            var markerSym = new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, fillColor, 60);

            if (ua.Extrem)
            {
                // A thick outline marks aggregates flagged as Extrem.
                markerSym.Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, ColorTranslator.FromHtml("#DB03FC"), 3);
            }

            perTrendGraphic.Symbols.Add(markerSym);

            var nameSym = new TextSymbol("0000000000", Color.White, 8, HorizontalAlignment.Right, VerticalAlignment.Middle)
                          {
                              FontWeight = FontWeight.Normal,
                              BackgroundColor = Color.White,
                              OffsetX = -25
                          };

            perTrendGraphic.Symbols.Add(nameSym);

            // The outage count text is added after the white label background so it draws on top
            // of it.
            var countSym = new TextSymbol(ua.PocetVyp.ToString(), Color.Black, 8, HorizontalAlignment.Right, VerticalAlignment.Middle)
                           {
                               FontWeight = FontWeight.Normal,
                               OffsetX = -20
                           };

            perTrendGraphic.Symbols.Add(countSym);

            // At most one trend symbol is drawn; if more than one flag were true, up takes
            // priority over down, and down over stable.
            var dobaUp = GetKartogramTrend(ua, "u");
            var dobaDown = GetKartogramTrend(ua, "d");
            var dobaStab = GetKartogramTrend(ua, "s");

            Symbol? symTrend = null;

            if (dobaUp)
            {
                // Up trend: a triangle placed to the right of the circle.
                symTrend = new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Triangle, ColorTranslator.FromHtml("#ff0000"), 10)
                           {
                               OffsetX = 16,
                               OffsetY = -2
                           };
            }
            else if (dobaDown)
            {
                // Down trend: the same triangle rotated 180 degrees and placed on the left side.
                symTrend = new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Triangle, ColorTranslator.FromHtml("#ff00bd0d"), 10)
                           {
                               Angle = 180,
                               OffsetX = -16,
                               OffsetY = -2
                           };
            }
            else if (dobaStab)
            {
                // Stable trend: a grey dash drawn as text instead of a marker.
                symTrend = new TextSymbol("-", ColorTranslator.FromHtml("#979999"), 30, HorizontalAlignment.Left, VerticalAlignment.Middle)
                           {
                               FontWeight = FontWeight.Normal,
                               OffsetX = 20,
                               OffsetY = 4
                           };
            }

            if (symTrend != null)
            {
                perTrendGraphic.Symbols.Add(symTrend);
            }

            // Aggregates are placed by Lon/Lat values, while the detail layers use X/Y; both use
            // the same default spatial reference.
            var graphic = new Graphic(new MapPoint(ua.Lon, ua.Lat, _defaultSpatialReference), perTrendGraphic);
            CreateDobaInfo(graphic, ua);

            graphic.ZIndex = zIndex;

            _kartogramLayer.Graphics.Add(graphic);
        }
    }


    /// <summary>
    /// The percentage is chosen by mode: ProcObn12H when ShowDObn is set, otherwise ProcVyp6H. It
    /// is then placed in 20-point bands, for example 45 falls in the 40 to 60 band. A null model or
    /// NaN gives Color.Empty.
    /// </summary>
    private Color GetKartogramFillColor(UzemniAgregace uzemniAgregace)
    {
        if (_model == null)
            return Color.Empty;

        var proc = _model.ShowDObn
            ? uzemniAgregace.ProcObn12H
            : uzemniAgregace.ProcVyp6H;

        if (proc < 20)
        {
            return ColorTranslator.FromHtml("#57F542");
        }

        if (proc >= 20 && proc < 40)
        {
            return ColorTranslator.FromHtml("#F5DD58");
        }

        if (proc >= 40 && proc < 60)
        {
            return ColorTranslator.FromHtml("#FF2626");
        }

        if (proc >= 60 && proc < 80)
        {
            return ColorTranslator.FromHtml("#8A4900");
        }

        if (proc >= 80)
        {
            return ColorTranslator.FromHtml("#000000");
        }

        return Color.Empty;
    }


    /// <summary>
    /// Returns whether the aggregate's trend, over the horizon selected by TrendVypValue (1, 4, 12
    /// or 24), equals the trend named by parameter ("u", "s" or "d"). In ShowDObn mode, for any
    /// other horizon value, or for any other parameter string, it returns false, so no trend symbol
    /// is drawn.
    /// </summary>
    private bool GetKartogramTrend(UzemniAgregace uzemniAgregace, string parameter)
    {
        if (_model == null || _model.ShowDObn)
            return false;

        var getUp = parameter == "u";
        var getStable = parameter == "s";
        var getDown = parameter == "d";

        switch (_model.TrendVypValue)
        {
            case 1:
                if (getUp) return uzemniAgregace.TrendVyp1h == TrendEnum.Up;
                if (getStable) return uzemniAgregace.TrendVyp1h == TrendEnum.Stable;
                if (getDown) return uzemniAgregace.TrendVyp1h == TrendEnum.Down;
                break;
            case 4:
                if (getUp) return uzemniAgregace.TrendVyp4h == TrendEnum.Up;
                if (getStable) return uzemniAgregace.TrendVyp4h == TrendEnum.Stable;
                if (getDown) return uzemniAgregace.TrendVyp4h == TrendEnum.Down;
                break;
            case 12:
                if (getUp) return uzemniAgregace.TrendVyp12h == TrendEnum.Up;
                if (getStable) return uzemniAgregace.TrendVyp12h == TrendEnum.Stable;
                if (getDown) return uzemniAgregace.TrendVyp12h == TrendEnum.Down;
                break;
            case 24:
                if (getUp) return uzemniAgregace.TrendVyp24h == TrendEnum.Up;
                if (getStable) return uzemniAgregace.TrendVyp24h == TrendEnum.Stable;
                if (getDown) return uzemniAgregace.TrendVyp24h == TrendEnum.Down;
                break;
        }

        return false;
    }

    private void UpdateDObnDetailLayer()
    {
        // Cleared before the null check so that a missing model leaves the overlay empty.
        _dObnDetailLayer!.Graphics.Clear();

        if (_model == null)
            return;

        var zIndex = 0;
        foreach (var misto in _model.MistoInExtent)
        {
            zIndex += 10;
            var composite = new CompositeSymbol();
            // Triangle colour comes from the DObn duration; a null duration gives Color.Empty.
            var color = GetDobaColor(misto.DObn);
            var markerSym = new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Triangle, color, 30);
            var outlineSym = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Black, 1);

            markerSym.Outline = outlineSym;
            composite.Symbols.Add(markerSym);

            // A white "!" drawn over the triangle marks Extrem places.
            if (misto.Extrem)
            {
                var exlemSym = new TextSymbol("!", Color.White, 27, HorizontalAlignment.Left, VerticalAlignment.Middle)
                               {
                                   FontWeight = FontWeight.Normal,
                                   OffsetY = 5
                               };

                composite.Symbols.Add(exlemSym);
            }

            var graphic = new Graphic(new MapPoint(misto.X, misto.Y, _defaultSpatialReference), composite);
            CreateDetailInfo(graphic, misto);

            graphic.ZIndex = zIndex;

            _dObnDetailLayer.Graphics.Add(graphic);
        }
    }

    /// <summary>
    /// Expects a duration in minutes and converts it to hours before banding: under 2, 2 to 6, 6 to
    /// 12, 12 to 24, 24 to 48, and 48 or more. For example, 300 minutes is 5 hours and falls in the
    /// 2 to 6 band. The same six bands name the doba_ attributes in CreateDobaInfo.
    /// </summary>
    private Color GetDobaColor(double? doba)
    {
        if (!doba.HasValue)
            return Color.Empty;

        // Значение времени в часах
        var dobaHCount = doba / 60;

        // dobaHCount is a nullable double, but it always has a value here because of the HasValue
        // check above.
        if (dobaHCount < 2)
        {
            return ColorTranslator.FromHtml("#46C93A");
        }

        if (dobaHCount is >= 2 and < 6)
        {
            return ColorTranslator.FromHtml("#FFE66B");
        }

        if (dobaHCount is >= 6 and < 12)
        {
            return ColorTranslator.FromHtml("#F73939");
        }

        if (dobaHCount is >= 12 and < 24)
        {
            return ColorTranslator.FromHtml("#A627F5");
        }

        if (dobaHCount is >= 24 and < 48)
        {
            return ColorTranslator.FromHtml("#8A4900");
        }

        if (dobaHCount is >= 48)
        {
            return ColorTranslator.FromHtml("#000000");
        }

        return Color.Empty;
    }

    /// <summary>
    /// Same drawing as UpdateDObnDetailLayer, but coloured by the DVyp duration and drawn into its
    /// own overlay.
    /// </summary>
    private void UpdateDVyDetailLayer()
    {
        _dVypDetailLayer!.Graphics.Clear();

        if (_model == null)
            return;

        var zIndex = 0;
        foreach (var misto in _model.MistoInExtent)
        {
            zIndex += 10;
            var composite = new CompositeSymbol();
            var color = GetDobaColor(misto.DVyp);
            var markerSym = new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Triangle, color, 30);
            var outlineSym = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Black, 1);

            markerSym.Outline = outlineSym;
            composite.Symbols.Add(markerSym);

            if (misto.Extrem)
            {
                var exlemSym = new TextSymbol("!", Color.White, 27, HorizontalAlignment.Left, VerticalAlignment.Middle)
                               {
                                   FontWeight = FontWeight.Normal,
                                   OffsetY = 5
                               };

                composite.Symbols.Add(exlemSym);
            }

            var graphic = new Graphic(new MapPoint(misto.X, misto.Y, _defaultSpatialReference), composite);
            CreateDetailInfo(graphic, misto);

            graphic.ZIndex = zIndex;

            _dVypDetailLayer.Graphics.Add(graphic);
        }
    }

    /// <summary>
    /// Формирование и добавление дополнительной информаци в попап детализации
    /// </summary>
    /// <param name="graphic"></param>
    /// <param name="data"></param>
    private void CreateDetailInfo(Graphic graphic, MistoDetailDTO data)
    {
        // These attribute names are the keys the popup reads for the detail graphic.
        graphic.Attributes["Adresa"] = data.AdresaText;
        graphic.Attributes["TimeVyp"] = data.PoruchaDto.TimeVyp;
        graphic.Attributes["TimeObn"] = data.PoruchaDto.TimeObn;
        graphic.Attributes["CelkDoba"] = data.PoruchaDto.CelkDoba;

        var odbCount = 0;
        // The lookup uses exact coordinate values; Tuple compares by value, so a place matches
        // only if its X and Y equal a stored key exactly. With no match or a null model, the count
        // stays 0.
        var key = new Tuple<double, double>(data.X, data.Y);
        _model?.OdberCount.TryGetValue(key, out odbCount);

        graphic.Attributes["OdberCount"] = odbCount;
    }

    /// <summary>
    /// Формирование и добавление дополнительной информаци в попап кратограммы
    /// </summary>
    /// <param name="graphic"></param>
    /// <param name="data"></param>
    private void CreateDobaInfo(Graphic graphic, UzemniAgregace data)
    {
        if (_model == null)
            return;

        // ShowDVyp takes precedence: if both flags are set, only the DVyp distribution is used.
        var distributions = new List<int>();

        // Показываем данные по ВКЛ обесточениям
        if (_model.ShowDVyp)
        {
            distributions.AddRange(data.DistribuceDVyp);
        }
        else if (_model.ShowDObn) // Показываем данные по ОБН обесточениям
        {
            distributions.AddRange(data.DistribuceDObn);
        }

        // Title is set before the empty check, so the popup still has a heading when no
        // distribution applies.
        graphic.Attributes["Title"] = data.Title;

        if (!distributions.Any())
            return;

        // A non-empty distribution must hold at least six counts, in the same band order as
        // GetDobaColor, one for each doba_ attribute below.
        graphic.Attributes["doba_2"] = distributions[0];
        graphic.Attributes["doba_2-6"] = distributions[1];
        graphic.Attributes["doba_6-12"] = distributions[2];
        graphic.Attributes["doba_12-24"] = distributions[3];
        graphic.Attributes["doba_24-48"] = distributions[4];
        graphic.Attributes["doba_48"] = distributions[5];
    }

    /// <summary>
    /// Обновление экстента карты
    /// </summary>
    public void RefreshExtent()
    {
        _mapPlugin?.RefreshExtent();
    }

    /// <summary>
    /// Обновление слоя общего online-сервиса
    /// </summary>
    public void RefreshServiceLayer()
    {
        // Skips only when the model is explicitly disabled; a null model still lets the layer be
        // rebuilt.
        if (_model?.IsEnabled == false)
            return;

        CreateServiceLayer();
    }

    /// <summary>
    /// Признак наличия хотя бы одного видимого слоя
    /// </summary>
    /// <returns></returns>
    public bool IsAnyLayerVisible()
    {
        // The three overlays are dereferenced with "!", so this requires Initialize to have run.
        // The service layer is not counted, and a missing distributors layer counts as hidden.
        return _dObnDetailLayer!.IsVisible ||
               _dVypDetailLayer!.IsVisible ||
               _kartogramLayer!.IsVisible ||
               _distributorsLayer?.IsVisible == true;
    }

    /// <summary>
    /// Обновление слоя online-сервиса с общим сервером
    /// </summary>
    public void RefreshDistributorsLayer()
    {
        // Same rule as RefreshServiceLayer: only an explicitly disabled model blocks the rebuild.
        if (_model?.IsEnabled == false)
            return;

        CreateDistributorsLayer();
    }

    /// <summary>
    /// Отображение героплетов с уземными агрегациями
    /// </summary>
    /// <param name="layerId"></param>
    /// <param name="attributeId"></param>
    /// <param name="list"></param>
    public void SetRenderer(int layerId, string attributeId, List<UzemniAgregace>? list)
    {
        // The active choice is reset before validation, so any early return below leaves no
        // sublayer or renderer selected for the next RefreshActiveLayer.
        _activeLayerId = -1;
        _activeLayerRenderer = null;

        if (_serviceLayer == null)
            return;

        if (string.IsNullOrWhiteSpace(attributeId))
            return;

        if (list == null)
            return;

        if (layerId < 0)
            return;

        // Features are matched on attributeId. Each aggregate's RuianId is the matched value and
        // its Title is the label, and features with no match use Symbols.Default.
        var uvr = new UniqueValueRenderer();
        uvr.FieldNames.Add(attributeId);
        uvr.DefaultSymbol = Symbols.Default;

        var ual = list.Where(g => g != null);
        foreach (var ua in ual)
        {
            // The symbol colour comes from ProcVypCelk through GetSymbol's 25-point bands.
            var uv = new UniqueValue(ua.Title, ua.Title, GetSymbol(ua.ProcVypCelk), ua.RuianId);
            uvr.UniqueValues.Add(uv);
        }

        _activeLayerId = layerId;
        _activeLayerRenderer = uvr;

        // An empty list hides the service layer, even though the empty renderer has been stored as
        // active.
        _serviceLayer.IsVisible = list.Any();

        RefreshActiveLayer();
    }

    /// <summary>
    /// Requires a created service layer. Only the sublayer whose Id equals _activeLayerId stays
    /// visible, and with -1 every sublayer is hidden. Labels are turned off on every map image
    /// sublayer.
    /// </summary>
    private void RefreshActiveLayer()
    {
        var sublayers = _serviceLayer!.Sublayers.ToList();

        foreach (var s in sublayers)
        {
            if (s is ArcGISMapImageSublayer msl)
            {
                msl.IsVisible = _activeLayerId >= 0 && _activeLayerId == s.Id;
                msl.LabelsEnabled = false;
                // With no stored renderer, each sublayer keeps whatever renderer it already had.
                if (_activeLayerRenderer is not null)
                {
                    msl.Renderer = _activeLayerRenderer;
                }
            }
        }
    }

    /// <summary>
    /// Управление прозрачностью слоя Distributors
    /// </summary>
    /// <param name="visible"></param>
    public void SetVisibleDistributorsLayer(bool visible)
    {
        // Has no effect until CreateDistributorsLayer has built the layer.
        if (_distributorsLayer != null)
        {
            _distributorsLayer.IsVisible = visible;
        }
    }

    /// <summary>
    /// Очистка динамических слоев
    /// </summary>
    public void ClearDynamicLayers()
    {
        // Removes both image layers from the map by Id; the fields still hold their layer objects,
        // so later create calls first remove them again.
        if (_distributorsLayer != null)
        {
            _mapPlugin?.RemoveMapLayer(_distributorsLayer.Id!);
        }

        if (_serviceLayer != null)
        {
            _mapPlugin?.RemoveMapLayer(_serviceLayer.Id!);
        }
    }

    /// <summary>
    /// Обновление видимости слоев карты
    /// </summary>
    public void UpdateVisibilityLayers()
    {
        // A null model leaves all visibilities unchanged.
        if (_model == null)
            return;

        if (_kartogramLayer != null) // Линейчатые диаграммы УА
        {
            // Aggregate mode: the kartogram is visible when the plugin is enabled, detail is off,
            // and either outage kind is selected. ShowDetail therefore makes it exclusive with the
            // two detail overlays.
            _kartogramLayer.IsVisible = _model is { IsEnabled: true, ShowDVyp: true, ShowDetail: false } || _model is { IsEnabled: true, ShowDObn: true, ShowDetail: false };
        }

        if (_dObnDetailLayer != null)
        {
            // Each detail overlay needs detail mode and its own outage kind, so both can be
            // visible together if both kinds are selected.
            _dObnDetailLayer.IsVisible = _model is { IsEnabled: true, ShowDObn: true, ShowDetail: true };
        }

        if (_dVypDetailLayer != null)
        {
            _dVypDetailLayer.IsVisible = _model is { IsEnabled: true, ShowDVyp: true, ShowDetail: true };
        }

        if (_serviceLayer != null)
        {
            // The same rule as the kartogram, so the service layer and the kartogram show and hide
            // together.
            _serviceLayer.IsVisible = _model is { IsEnabled: true, ShowDetail: false } && (_model.ShowDVyp || _model.ShowDObn);
        }

        if (_distributorsLayer != null)
        {
            _distributorsLayer.IsVisible = _model is { IsEnabled: true, ShowDistributors: true };
        }
    }

    /// <summary>
    /// Kept so services can be resolved later in OnImportsSatisfied rather than in the constructor.
    /// </summary>
    private readonly IServiceProvider _serviceProvider;
    private readonly ILogger<MapVisualizer> _logger;
    private IMapPlugin? _mapPlugin;
    private Model? _model;
    private ENOutagesPluginProperties? _properties;
    /// <summary>
    /// Stays null until OnImportsSatisfied runs; points built before then carry no spatial
    /// reference.
    /// </summary>
    private SpatialReference? _defaultSpatialReference;
    private ArcGISMapImageLayer? _distributorsLayer;
    private GraphicsOverlay? _dObnDetailLayer;
    private GraphicsOverlay? _dVypDetailLayer;
    private GraphicsOverlay? _kartogramLayer;
    private ArcGISMapImageLayer? _serviceLayer;
    /// <summary>
    /// The renderer and sublayer id chosen by SetRenderer, and read by RefreshActiveLayer; -1 means
    /// no sublayer is active.
    /// </summary>
    private Renderer? _activeLayerRenderer;
    private int _activeLayerId = -1;

    /// <summary>
    /// These overlays are null until Initialize has created them.
    /// </summary>
    public GraphicsOverlay? DObnDetailLayer => _dObnDetailLayer;

    public GraphicsOverlay? DVypDetailLayer => _dVypDetailLayer;
    public GraphicsOverlay? KartogramLayer => _kartogramLayer;
}
