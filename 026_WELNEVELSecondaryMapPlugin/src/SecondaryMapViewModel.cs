using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.Expander;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.SecondaryMapPlugin.Graphics;
using Map = Esri.ArcGISRuntime.Mapping.Map;

namespace WELNEVEL.SecondaryMapPlugin
{
    /// <summary>
    /// Vrchol MVVM dual pro komponentu Sekundarni mapa.
    /// </summary>
    public class SecondaryMapViewModel : IPartImportsSatisfiedNotification, ISecondaryMap, INotifyPropertyChanged
    {
        private readonly IServiceProvider _serviceProvider;
        private IExpanderManager _expanderManager;
        private readonly SecondaryMapControl _mapControl;
        private int _secondaryMapControlId;
        private SecondaryMapPluginProperties _properties;
        private readonly ILogger<SecondaryMapViewModel> _logger;
        private INotificationManager _notificationManager;


        // Klic je unikatni ID Drawing layeru
        public static Dictionary<string, string> GraphicsOverlayDisplayNames = new Dictionary<string, string>();

        /// <summary>
        /// Aktivní mapový prvek sekundární mapy.
        /// </summary>
        public MapView MapView { get; private set; }

        public string Title => "Sekundární mapa";

        //Klic je GraphicsOverlay.Id
        //Hodnota je cislo indexu, kam se overlay zaradi v evidenci GraphicsOverlays
        public Dictionary<string, int> GraphicsOverlayIndex { get; } = new Dictionary<string, int>();

        /// <summary>
        /// Konstruktor 
        /// </summary>
        /// <param name="serviceProvider">ServiceProvider</param>
        /// <param name="mapControl">Mapovy control</param>
        public SecondaryMapViewModel(IServiceProvider serviceProvider, SecondaryMapControl mapControl, ILogger<SecondaryMapViewModel> logger)
        {
            _serviceProvider = serviceProvider;
            _mapControl = mapControl;
            _logger = logger;
            //Je nutne vytvorit MapView jeste pred tim, nez se naplni data do TreeView
            CreateMapView();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnImportsSatisfied()
        {
            _expanderManager = _serviceProvider.GetRequiredService<IExpanderManager>();
            _properties = _serviceProvider.GetRequiredService<SecondaryMapPluginProperties>();
            _notificationManager = _serviceProvider.GetRequiredService<INotificationManager>();

            _properties.PrepareForSave += PropertiesPrepareForSave;
            _properties.CommonPropertiesUpdated += _properties_CommonPropertiesUpdated;
        }

        /// <summary>
        /// On a serialisation failure the config is set to null, which restores as an empty 5514
        /// map on the next load.
        /// </summary>
        private void PropertiesPrepareForSave(object sender, EventArgs e)
        {
            string mapJson = null;
            try
            {
                mapJson = MapView.Map.ToJson();
            }
            catch (Exception exception)
            {
                LogException(exception);
                _notificationManager?.AddNotification("Sekundarni mapa", "Chyba při serializaci mapy.",
                    NotificationTypeEnum.Error, NotificationTargetEnum.Toast);
            }

            // Round-tripping through JsonConvert stores an object tree; restore serialises it back
            // to text before Map.FromJson.
            _properties.SecondaryMapConfig = mapJson != null ? JsonConvert.DeserializeObject(mapJson) : null;
        }

        /// <summary>
        /// async void, so exceptions outside the try block are not caught here; only failures of
        /// LoadAsync are logged.
        /// </summary>
        private async void _properties_CommonPropertiesUpdated()
        {
            //Z atributu SecondaryMapConfig se obnovi cela mapa, typicky v situaci, kdy se tohle vola po otevreni projektu
            if (_properties.SecondaryMapConfig != null)
            {
                string json = JsonConvert.SerializeObject(_properties.SecondaryMapConfig);

                if (!string.IsNullOrWhiteSpace(json) && json != "{}")
                {
                    // The map is assigned before loading, so a map that fails to load stays on the
                    // view.
                    MapView.Map = new Map(SpatialReference.Create(5514));

                    //Deserializace mapy je asynchronni operace. Abych zjistil zda deserializace probehla bezchybne, tak je na toto nutne cekat
                    try
                    {
                        MapView.Map = Map.FromJson(json);
                        await MapView.Map!.LoadAsync();
                    }
                    catch (Exception ex)
                    {
                        LogException(ex);
                    }
                }
                //Pokud v json konfiguraci se nechava mapa a ten nema nic. Co by tam normalne melo byt, je tam "{}"
                else
                {
                    MapView.Map = new Map(SpatialReference.Create(5514));
                }
            }
            //Nebo vytvori novou
            else
            {
                MapView.Map = new Map(SpatialReference.Create(5514));
            }

            // Runs on every branch so the tree views are bound to the collections of the map that
            // was just assigned.
            _mapControl.RebindMapView();
        }

        private void LogException(Exception exception)
        {
            _logger.LogError(exception, exception.Message);
        }

        /// <summary>
        /// Metoda nahodi mapu na sekundarni mape do vychoziho stavu
        /// </summary>
        private void CreateMapView()
        {
            // Uses the control's own MapView, which replaces the two overlays declared in XAML
            // with an empty collection.
            MapView = _mapControl.SecondaryMapView;

            var newMap = new Map(SpatialReference.Create(5514));
            var activeMapBasemap = newMap.Basemap;

            MapView.Map = newMap;
            // Reassigns the new map's own basemap; no other basemap is applied here.
            MapView.Map.Basemap = activeMapBasemap;

            MapView.GraphicsOverlays = new GraphicsOverlayCollection();

            // A fresh options object replaces the XAML one that had rotation switched off.
            MapView.InteractionOptions = new MapViewInteractionOptions();

            MapView.MouseMove += (sender, e) => MapMouseMove?.Invoke(MapView.ScreenToLocation(e.GetPosition(MapView)), e);
            MapView.MouseLeave += (sender, e) => MapMouseLeave?.Invoke(sender, e);

            //Toto je neco jako zoom to full extent
            MapView.SetViewpoint(new Viewpoint(new MapPoint(-682470, -1089495, SpatialReference.Create(5514)), 2000000));
        }

        /// <summary>
        /// Vrati vysku mapoveho elementu
        /// </summary>
        public double GetActualHeight()
        {
            return MapView.ActualHeight;
        }

        /// <summary>
        /// vrati sirku mapoveho elementu
        /// </summary>
        public double GetActualWidth()
        {
            return MapView.ActualWidth;
        }
   
        /// <summary>
        /// Ze zadaneho mapoveho bodu zjisti jeho souradnici na screen prohlizeci
        /// </summary>
        /// <param name="point">Mapovy bod v souradnicich mapy</param>
        /// <returns>Souradnice bodu v ScreenCoordinates</returns>
        public Point GetScreenPoint(MapPoint point)
        {
            return MapView.LocationToScreen(point);
        }

        public System.Windows.Controls.Canvas GetTopDrawingCanvas()
        {
            return _mapControl.TopCanvas;
        }

        /// <summary>
        /// Zda je tahle mapa v prostredi editace prvku?
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Metoda veracuje informaci zda je zobrazeno Maptip okno na mape
        /// </summary>
        public bool IsShowMaptip()
        {
            return false;
        }

        /// <summary>
        /// Kolekce mapovych vrstev, ktere jsou primo vykreslene v mape
        /// </summary>
        public LayerCollection Layers => MapView.Map?.OperationalLayers;

        public event MouseEventHandler MapMouseLeave;

        public event MapMouseMoveHandler MapMouseMove;

        /// <summary>
        /// Registrace dynamicke vrstvy do mapy
        /// </summary>
        /// <param name="handledCollection">Sbirka zdrojovych dat pro kresleni dane vrstvy symbolem</param>
        /// <param name="xPath">xPath k souradnicim x</param>
        /// <param name="yPath">xPath k souradnicim y</param>
        /// <param name="symbol">Symbol pro vykresleni</param>
        /// <param name="displayName">Jmeno vykreslene vrstvy</param>
        /// <param name="id">Identifikator vrstvy</param>
        public void RegisterDynamicLayer(IEnumerable handledCollection, string xPath, string yPath, Symbol symbol, string displayName, string id)
        {
        }

        /// <summary>
        /// Calling again with the same overlay Id overwrites its index and name; every overlay in
        /// the collection must already have an index entry, or the sort throws
        /// KeyNotFoundException.
        /// </summary>
        public void RegisterDynamicLayer(GraphicsOverlay overlay, string displayName, int index)
        {
            GraphicsOverlayIndex[overlay.Id] = index;
            GraphicsOverlayDisplayNames[overlay.Id] = displayName;

            MapView.GraphicsOverlays.Add(overlay);

            //Seradi graphicsOverlays podle indexu, pod kterym byly zaregistrovany.
            //Bez serazeni by se overlaye vykreslovaly v jinem poradi a kresleni by nasledne nefungovalo spravne
            var list = new List<GraphicsOverlay>(MapView.GraphicsOverlays);

            // Lower index is drawn first, so it ends up underneath; for example indexes 3, 1, 2
            // are drawn in the order 1, 2, 3.
            list.Sort((ov1, ov2) =>
            {
                var index1 = GraphicsOverlayIndex[ov1.Id];
                var index2 = GraphicsOverlayIndex[ov2.Id];

                return index1.CompareTo(index2);
            });

            // Clear and re-add, because the collection has no in-place sort.
            MapView.GraphicsOverlays.Clear();

            foreach (var o in list)
            {
                MapView.GraphicsOverlays.Add(o);
            }

            // Reversed so the topmost overlay is listed first; this overwrites the XAML binding
            // that uses the converter.
            _mapControl.GraphicsOverlaysListBox.ItemsSource = MapView.GraphicsOverlays.Reverse();
        }

        /// <summary>
        /// Zaregistruje do mapy vrstvy vlozene jako group layer.
        /// </summary>
        /// <param name="groupLayer">Group layer, ktera se vlozi jako operational layer</param>
        public void RegisterMapLayers(GroupLayer groupLayer)
        {
        }

        public void RegisterTimeSliderLayer(Esri.ArcGISRuntime.Mapping.Layer timeSliderGroupLayer, FrameworkElement timeSliderControl)
        {
        }

        /// <summary>
        /// Odregistruje dynamickou vrstvu z mapy
        /// </summary>
        /// <param name="layerID">Identifikator vrstvy</param>
        public void RemoveDynamicLayer(string layerID)
        {
            var overlay = MapView.GraphicsOverlays.FirstOrDefault(o => o.Id == layerID);
            if (overlay != null)
            {
                MapView.GraphicsOverlays.Remove(overlay);
            }

            GraphicsOverlayIndex.Remove(layerID);
            GraphicsOverlayDisplayNames.Remove(layerID);
            _mapControl.GraphicsOverlaysListBox.ItemsSource = MapView.GraphicsOverlays.Reverse();
        }

        public void RemoveTimeSliderLayer(string id)
        {
        }

        /// <summary>
        /// Nastavi casovou definici pro aktualne zobrazeny casovy snimek
        /// </summary>
        /// <param name="timeExtent">Casova definice vstupniho parametru</param>
        public void SetTimeExtent(Esri.ArcGISRuntime.TimeExtent timeExtent)
        {
        }

        public void UpdateLayers()
        {
        }

        /// <summary>
        /// Requires OnImportsSatisfied to have run first, otherwise _expanderManager is null.
        /// </summary>
        public void Initialized()
        {
            var expanderData = _expanderManager.RegisterExpander(_mapControl, Title, "/WELNEVEL.SecondaryMapPlugin;component/Images/secondaryMap32.png", "OthersRibbonTab/SettingsRibbonGroup", 6, 800, 600);

            _secondaryMapControlId = expanderData.Id;
            // Two-way binding: toggling the ribbon button sets IsActive, but IsActive raises no
            // PropertyChanged, so code changes to it do not reach the button.
            expanderData.ToggleButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(IsActive))
            {
                Source = this,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Mode = BindingMode.TwoWay
            });



        }
    }
}
