/*
 * Adds a cadastral report tool to the map. Two toggle buttons and two menu items let the user pick
 * a building or a parcel. The plugin finds the picked object's id by querying a feature layer at
 * that point, falling back to the WSDP client's nearest-point lookup, then asks the client for a
 * PDF report and opens the returned file through the shell. Dependencies are resolved in
 * OnImportsSatisfied and the UI controls are found and bound in Initialized, so that call order is
 * required. Each common-properties update rebuilds the client. The two toggle flags exclude each
 * other and are cleared after a handled click or when another map tool activates.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.WSDPPlugin.MenuItems.MapContextMenu;
using WELNEVEL.WSDPPlugin.MenuItems.RibbonGroup;
using WELNEVEL.WSDPPlugin.Client;

namespace WELNEVEL.WSDPPlugin
{
    /// <summary>
    /// Besides the interactive tools, exposes GenerateWsdpPdf and forwards the current client's
    /// GenerationCompleted event to its own subscribers.
    /// </summary>
    public class WSDPPlugin : SinglePlugin, INotifyPropertyChanged, IWsdpPlugin
    {
        private ILogger<WSDPPlugin> _logger;
        private IServiceProvider _serviceProvider;
        private IMapPlugin _mapPlugin;
        private IControlManager _controlManager;
        private INotificationManager _notificationManager;

        private WSDPPluginProperties _properties;
        private WSDPMapVisualiser _mapVisualizer;

        /// <summary>
        /// Stays null until a properties update supplies name, password, reason and endpoint, and
        /// is reset to null at the start of every update; each operation returns early while it is
        /// null.
        /// </summary>
        private WELNEVEL.WSDPPlugin.Client.WSDPClient _client = null;

        /// <summary>
        /// These four controls are captured in Initialized and stay null if the control manager
        /// does not provide them, which is why SetButtonsEnabled and the bindings check each one.
        /// </summary>
        System.Windows.Controls.MenuItem? _infoBuildingItem;
        System.Windows.Controls.MenuItem? _infoParcelItem;
        System.Windows.FrameworkElement? _infoBuildingButton;
        System.Windows.FrameworkElement? _infoParcelButton;

        public event PropertyChangedEventHandler PropertyChanged;

        private bool _isLoading = false;
        /// <summary>
        /// Raises PropertyChanged on every set, even if the value is unchanged; Initialized binds
        /// it one-way to the ribbon grid's RadBusyIndicator.IsBusy.
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                PropertyChanged.Raise(() => IsLoading);
            }
        }
        /// <summary>
        /// Captured when the instance is constructed, so it belongs to the thread that created the
        /// plugin; LoadLayerInfoAsync uses it to add result graphics on that thread.
        /// </summary>
        private System.Windows.Threading.Dispatcher _dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

        public WSDPPlugin(IServiceProvider serviceProvider, ILogger<WSDPPlugin> logger)
        {
            this._logger = logger;
            this._serviceProvider = serviceProvider;
            
        }

        /// <summary>
        /// GetService returns null for unregistered services, so every subscription below is
        /// guarded and later code uses null-conditional calls on these fields.
        /// </summary>
        public override void OnImportsSatisfied()
        {
            _properties = _serviceProvider.GetService<WSDPPluginProperties>();
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
            _mapVisualizer = _serviceProvider.GetService<WSDPMapVisualiser>();
            _controlManager = _serviceProvider.GetService<IControlManager>();
            _notificationManager = _serviceProvider.GetService<INotificationManager>();

            if (_properties != null)
            {
                _properties.CommonPropertiesUpdated += Properties_CommonPropertiesUpdated;
            }

            if (_mapPlugin != null)
            {
                _mapPlugin.MapMouseClick += MapPlugin_MapMouseClick;
                _mapPlugin.MapMouseDown += MapPlugin_MapMouseDown;
                _mapPlugin.MapToolActivate += MapPluginOnMapToolActivate;
            }
        }
        public override void Initialized()
        {
            var wsdpMenu = _controlManager?.GetMenuControl(typeof(WSDPRibbonGrid)) as WSDPRibbonGrid;
            this._infoBuildingButton = wsdpMenu?.InfoBuildingButton;
            this._infoBuildingItem = _controlManager?.GetMenuControl(typeof(InfoBuildingMenuItem)).Control as System.Windows.Controls.MenuItem;
            // The binding is two-way, so pressing the toggle sets BuildingInfoClicked, and
            // clearing the property in code (after a click or another tool's activation) also
            // unchecks the button.
            _infoBuildingButton?.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding()
            {
                Source = this,
                Path = new PropertyPath("BuildingInfoClicked"),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Mode = BindingMode.TwoWay,
            });
            if (_infoBuildingItem !=null)
            {
                // Menu items skip the toggle and run the command directly; it uses
                // _lastMousePosition, the point of the most recent map mouse-down.
                _infoBuildingItem.Command = BuildingInfoCmd;
            }
            this._infoParcelButton = wsdpMenu?.InfoParcelButton;
            this._infoParcelItem = _controlManager?.GetMenuControl(typeof(InfoParcelMenuItem)).Control as System.Windows.Controls.MenuItem;
            _infoParcelButton?.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding()
            {
                Source = this,
                Path = new PropertyPath("ParcelInfoClicked"),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Mode = BindingMode.TwoWay,
            });
            if (_infoParcelItem != null)
            {
                _infoParcelItem.Command = ParcelInfoCmd;
            }



            // Shows the ribbon grid as busy while IsLoading is true.
            wsdpMenu?.Control.SetBinding(Telerik.Windows.Controls.RadBusyIndicator.IsBusyProperty, new Binding()
            {
                Source = this,
                Path = new PropertyPath("IsLoading"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            // Controls start disabled and are enabled once Properties_CommonPropertiesUpdated has
            // built a client.
            SetButtonsEnabled(false);

            var element = _controlManager?.GetMenuControl(typeof(WSDPRibbonGroup)).Control;
            // If the ribbon group is not found, none of the visibility bindings below are applied,
            // including those for the two menu items.
            if (element is null)
            {
                return;
            }
            // BooleanToVisibilityConverter maps RENEnabled false to Collapsed, so the group and
            // both menu items disappear together.
            element.SetBinding(System.Windows.UIElement.VisibilityProperty, new Binding()
            {
                Source = _properties,
                Path = new PropertyPath("RENEnabled"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new BooleanToVisibilityConverter()
            });
            _infoBuildingItem?.SetBinding(System.Windows.UIElement.VisibilityProperty, new Binding()
            {
                Source = _properties,
                Path = new PropertyPath("RENEnabled"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new BooleanToVisibilityConverter()
            });
            _infoParcelItem?.SetBinding(System.Windows.UIElement.VisibilityProperty, new Binding()
            {
                Source = _properties,
                Path = new PropertyPath("RENEnabled"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new BooleanToVisibilityConverter()
            });
        }

        /// <summary>
        /// Every update first disables the controls and drops the current client, so a partial
        /// configuration never keeps a client built from older values.
        /// </summary>
        private void Properties_CommonPropertiesUpdated()
        {
            _logger.LogInformation("Properties Updated");

            
            SetButtonsEnabled(false);
            _client = null;

            if (_properties == null) { return; }

            // Only these four values are required; ProxServerUrl is passed on as it is, whether
            // set or not.
            if (!string.IsNullOrWhiteSpace(_properties.RENName) && !string.IsNullOrWhiteSpace(_properties.RENPassword) && !string.IsNullOrWhiteSpace(_properties.RENReason) && !string.IsNullOrWhiteSpace(_properties.SestavyEndPoint))
            {
                _client = new WSDPClient(_properties.SestavyEndPoint,_properties.RENName,_properties.RENPassword,_properties.RENReason,_properties.ProxServerUrl,_notificationManager,_serviceProvider.GetService<ILogger<WSDPClient>>() );
                SetButtonsEnabled(true);
                _client.GenerationCompleted += ClientOnGenerationCompleted;
            }
        }

        private bool _buildingInfoClicked = false;
        public bool BuildingInfoClicked
        {
            get => _buildingInfoClicked;
            set
            {
                _buildingInfoClicked = value;
                // Selecting one tool deselects the other through its setter. For example, setting
                // BuildingInfoClicked to true while parcel is active makes the parcel setter reset
                // the cursor to Arrow first; then this setter sets Help, so Help is the final
                // cursor.
                if (value && _parcelInfoClicked)
                {
                    ParcelInfoClicked = false;
                }
                if (value)
                {
                    // Announces the activation under this.ToString(); MapPluginOnMapToolActivate
                    // ignores notifications whose sender equals that same string, so the plugin
                    // does not cancel its own tool.
                    _mapPlugin?.SetToolActive(this.ToString(),true);
                    _mapPlugin?.SetMapCursor(System.Windows.Input.Cursors.Help);
                }
                else
                {
                    // _otherChangeCursor is true only while another tool that asked to change the
                    // cursor is deactivating this one, so that tool's cursor is left in place.
                    if (!_otherChangeCursor)
                    {
                        _mapPlugin?.SetMapCursor(System.Windows.Input.Cursors.Arrow);
                    }
                    
                }
                
                PropertyChanged.Raise(() => BuildingInfoClicked);
            }
        }
        private bool _parcelInfoClicked = false;
        public bool ParcelInfoClicked
        {
            get => _parcelInfoClicked;
            set
            {
                _parcelInfoClicked = value;
                if (value && _buildingInfoClicked)
                {
                    BuildingInfoClicked = false;
                }
                if (value)
                {
                    // Same activation as the building tool, with the same sender string, so
                    // switching between the two tools never clears them through
                    // MapPluginOnMapToolActivate.
                    _mapPlugin?.SetToolActive(this.ToString(),true);
                    _mapPlugin?.SetMapCursor(System.Windows.Input.Cursors.Help);
                }
                else
                {
                    if (!_otherChangeCursor)
                    {
                        _mapPlugin?.SetMapCursor(System.Windows.Input.Cursors.Arrow);
                    }
                }
                
                PropertyChanged.Raise(() => ParcelInfoClicked);
            }
        }

        public override void ContentRendered()
        {
        }

        public override string Title
        {
            get { return "Informace z KN"; }
        }

        protected override void Dispose(bool disposing)
        {
        }

        #region COMMANDS

        private ICommand _buildingInfoCmd;
        /// <summary>
        /// Created lazily on first access and then reused. CanExecute checks only name and
        /// password; LoadBuildingInfoAsync additionally returns early when no client exists.
        /// </summary>
        public ICommand BuildingInfoCmd => _buildingInfoCmd ?? (_buildingInfoCmd = new RelayCommand(async p =>
        {
            await LoadBuildingInfoAsync(_lastMousePosition);
        },p =>
        {
            return !string.IsNullOrWhiteSpace(_properties?.RENName) &&
                   !string.IsNullOrWhiteSpace(_properties?.RENPassword);
        }));

        private ICommand _parcelInfoCmd;
        /// <summary>
        /// Parcel counterpart of BuildingInfoCmd, also using the last mouse-down point.
        /// </summary>
        public ICommand ParcelInfoCmd => _parcelInfoCmd ?? (_parcelInfoCmd = new RelayCommand(async p =>
        {
            await LoadParcelInfoAsync(_lastMousePosition);
        }, p =>
        {
            return !string.IsNullOrWhiteSpace(_properties?.RENName) &&
                   !string.IsNullOrWhiteSpace(_properties?.RENPassword);
        })); 
        #endregion
        #region Methods
        

        /// <summary>
        /// Any of the four controls may be missing, so each is set only when present.
        /// </summary>
        private void SetButtonsEnabled(bool value)
        {
            if (_infoBuildingButton is not null)
            {
                _infoBuildingButton.IsEnabled = value;
            }
            if (_infoParcelButton is not null)
            {
                _infoParcelButton.IsEnabled = value;
            }
            if (_infoBuildingItem is not null)
            {
                _infoBuildingItem.IsEnabled = value;
            }
            if (_infoParcelItem is not null)
            {
                _infoParcelItem.IsEnabled = value;
            }
        }
        #endregion

       

        

        /// <summary>
        /// Disables the controls and shows busy, resolves the building id from the layer, falls
        /// back to the client lookup, then fetches and opens the report. Every return after this
        /// point first restores the controls and IsLoading.
        /// </summary>
        async Task LoadBuildingInfoAsync(MapPoint position)
        {
            if (_client is null)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(_properties?.RENName) || string.IsNullOrWhiteSpace(_properties?.RENPassword))
            {
                return;
            }
            SetButtonsEnabled(false);
            IsLoading = true;
            long id = await LoadLayerInfoAsync(_properties.BuildingLayerUrl, _properties.BuildingAttributeId, position);
            // -1 is the shared "not found" value from LoadLayerInfoAsync and the client lookup.
            if (id == -1)
            {
                _notificationManager?.AddNotification("KN",
                    "Stavba nebyla nalezena v digitální katastrální mapě, hledání bude pokračovat vyhledáním nejbližšího definičního bodu.\nMůže dojít k nepřesnosti !",
                    NotificationTypeEnum.Info, NotificationTargetEnum.EastPane);
                // (0,0) acts as "no point reported". The callback replaces it when the client
                // supplies the point it used, and a marker is drawn only when both coordinates are
                // non-zero, so a point with X = 0 but Y ≠ 0 gets no marker either.
                MapPoint vycisleniPoint = new MapPoint(0,0);
                // The boolean is false here and true in the parcel path.
                id = await _client.GetParcelOrBuildingIdAsync(position,false,p => vycisleniPoint = p);
                if (vycisleniPoint.X != 0 && vycisleniPoint.Y != 0)
                {
                    // The marker stays for _properties.GraphicsTimer, the same duration used for
                    // the layer result graphic.
                    _mapVisualizer?.AddGraphics(new Esri.ArcGISRuntime.UI.Graphic()
                    {
                        Geometry = vycisleniPoint,
                        Symbol = new SimpleMarkerSymbol()
                            { Color = Color.CornflowerBlue, Size = 5 }
                    }, _properties.GraphicsTimer);
                }
                vycisleniPoint = null;
            }

            if (id == -1)
            {
                _logger.LogError("Cannot find building id");
                // Restores the controls and the busy state before reporting, otherwise they would
                // stay disabled after a failed lookup.
                SetButtonsEnabled(true);
                IsLoading = false;
                if (_notificationManager is not null)
                {
                    _notificationManager.AddNotification("Id stavby", "Nebylo nalezeno identifikační číslo stavby.",
                        NotificationTypeEnum.Error, NotificationTargetEnum.EastPane);
                }
                else
                {
                    // Without a notification manager, the error is shown as a modal warning
                    // instead.
                    TelerikUtils.PredefinedDialogs.RadWindowHelper.ShowWarningMB("Nebylo nalezeno identifikační číslo stavby.", "Id stavby");
                }
                
                return;
            }

            // The result is treated as a local file path; if no file exists there, nothing is
            // opened and no message is shown.
            var result = await _client.GetBuildingPDFReportAsync(id);
            if (File.Exists(result))
            {
                try
                {
                    // UseShellExecute lets the operating system open the file with its associated
                    // application.
                    Process.Start(new ProcessStartInfo { FileName = result, UseShellExecute = true });
                }
                catch (Exception ex)
                {
                    RadWindowHelper.ShowWarningMB("Chyba při otevírání souboru: " + ex.Message, "");
                }
            }

            SetButtonsEnabled(true);
            IsLoading = false;
        }
        /// <summary>
        /// Mirrors LoadBuildingInfoAsync, using the parcel layer URL and IDParcely attribute.
        /// </summary>
        async Task LoadParcelInfoAsync(MapPoint position)
        {
            if (_client is null)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(_properties?.RENName) || string.IsNullOrWhiteSpace(_properties?.RENPassword))
            {
                return;
            }
            SetButtonsEnabled(false);
            IsLoading = true;
            long id = await LoadLayerInfoAsync(_properties.ParcelLayerUrl, _properties.IDParcely, position);
            if (id == -1)
            {
                _notificationManager?.AddNotification("KN",
                    "Parcela nebyla nalezena v digitální katastrální mapě, hledání bude pokračovat vyhledáním nejbližšího definičního bodu.\nMůže dojít k nepřesnosti !",
                    NotificationTypeEnum.Info, NotificationTargetEnum.EastPane);
                MapPoint vycisleniPoint = new MapPoint(0,0);
                // Passing true selects the parcel lookup in the client.
                id = await _client.GetParcelOrBuildingIdAsync(position,true,p => vycisleniPoint = p);
                
                if (vycisleniPoint.X != 0 && vycisleniPoint.Y != 0)
                {
                    _mapVisualizer?.AddGraphics(new Esri.ArcGISRuntime.UI.Graphic()
                    {
                        Geometry = vycisleniPoint,
                        Symbol = new SimpleMarkerSymbol()
                        { Color = Color.CornflowerBlue, Size = 5 }
                    }, _properties.GraphicsTimer);
                }

                vycisleniPoint = null;
            }
            // Same cleanup-then-report order as the building path.
            if (id == -1)
            {
                _logger.LogError("Cannot find parcel id");
                SetButtonsEnabled(true);
                IsLoading = false;
                
                if (_notificationManager is not null)
                {
                    _notificationManager.AddNotification("Id parcely", "Nebylo nalezeno identifikační číslo parcely.",
                        NotificationTypeEnum.Error, NotificationTargetEnum.EastPane);
                }
                else
                {
                    RadWindowHelper.ShowWarningMB("Nebylo nalezeno identifikační číslo parcely.", "Id parcely");
                }
                return;
            }

            // Opened the same way as the building report.
            var result = await _client.GetParcelPDFReportAsync(id);
            if (File.Exists(result))
            {
                try
                {
                    Process.Start(new ProcessStartInfo { FileName = result, UseShellExecute = true });
                }
                catch (Exception ex)
                {
                    RadWindowHelper.ShowWarningMB("Chyba při otevírání souboru: " + ex.Message, "");
                }
            }
            SetButtonsEnabled(true);
            IsLoading = false;
        }

        /// <summary>
        /// Returns the id parsed from the named attribute of the first feature at the point, or -1
        /// when the URL is blank, the table is missing, no feature is found, or the attribute is
        /// absent or unparsable. On success, the feature geometry is highlighted.
        /// </summary>
        async Task<long> LoadLayerInfoAsync(string? url, string attributId, MapPoint point)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return -1;
            }
            // A new layer is built from the URL on every call, so nothing from earlier queries is
            // reused.
            FeatureLayer featureLayer = new FeatureLayer(new Uri(url));

            FeatureTable featureTable = featureLayer?.FeatureTable;
            if (featureTable == null)
            {
                _logger.LogError("Feature table is null!");
                return -1;
            }
            try
            {
                // A load failure is only logged; the query below still runs, and its own catch
                // returns -1 if it throws.
                await featureLayer.LoadAsync();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Chyba při načítání vrstvy: {Message}", ex.Message);
            }

            // Removes earlier selections and highlights so only the new result is shown.
            featureLayer?.ClearSelection();
            _mapVisualizer?.ClearGraphics();
            // The point geometry is the spatial filter, and IdentifyTolerance is passed as
            // MaxAllowableOffset.
            QueryParameters query = new QueryParameters()
            {
                Geometry = point,
                MaxAllowableOffset = _properties.IdentifyTolerance
            };

            try
            {
                var queryFeatures = await featureTable.QueryFeaturesAsync(query);
                  
                // When several features match, only the first returned is used.
                var firstResult = queryFeatures?.FirstOrDefault();

                if (firstResult == null)
                {
                    _logger.LogError("Result is null!");
                    return -1;
                }

               
                
                // The lookup uses the exact attribute name; a null attribute collection or a
                // missing key both yield -1.
                if (firstResult.Attributes == null || !firstResult.Attributes.TryGetValue(attributId, out object attr))
                {
                    _logger.LogError("Result dont have proper attribute!");
                    return -1;
                }
                else
                {
                    long id;
                    // The value is converted with ToString and parsed as long. For example, an
                    // integer 1234567 gives "1234567" and parses, while a null value gives null
                    // and fails with -1.
                    if (!long.TryParse(attr?.ToString(), out id))
                    {
                        _logger.LogError("Cannot parse attribute from result!");
                        return -1;
                    }
                    else
                    {
                        // Invoke blocks until the dispatcher thread has added the graphic, which
                        // stays for GraphicsTimer.
                        _dispatcher.Invoke(() =>
                        {
                            _mapVisualizer?.AddGraphics(firstResult?.Geometry, _properties.GraphicsTimer);
                        });
                        return id;
                    }    
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Chyba při dotazu na vrstvu: {Message}", ex.Message);
                return -1;
            }
        }
        

        #region EVENTS
        /// <summary>
        /// Runs only while a tool is toggled on. The flags exclude each other, so at most one
        /// branch runs per click; clearing the flag afterward makes each tool handle a single
        /// click.
        /// </summary>
        private async void MapPlugin_MapMouseClick(MapPoint mapPoint, System.Windows.Point position, MouseButtonEventArgs e)
        {
            if (_parcelInfoClicked)
            {
                await LoadParcelInfoAsync(mapPoint);
                ParcelInfoClicked = false;
            }

            if (_buildingInfoClicked)
            {
                await LoadBuildingInfoAsync(mapPoint);
                BuildingInfoClicked = false;
            }
        }

        private MapPoint _lastMousePosition;
        /// <summary>
        /// The stored point is what the menu commands query, since they receive no position of
        /// their own.
        /// </summary>
        private void MapPlugin_MapMouseDown(MapPoint mapPoint, System.Windows.Point position, MouseButtonEventArgs e)
        {
            _lastMousePosition = mapPoint;
        }

        public event GenerationCompletedHandler GenerationCompleted;

        /// <summary>
        /// Subscribed to each new client in Properties_CommonPropertiesUpdated; it passes the
        /// arguments through unchanged.
        /// </summary>
        private void ClientOnGenerationCompleted(long id, string res, byte[] data, string filepath)
        {
            GenerationCompleted?.Invoke(id, res, data, filepath);
        }
        #endregion

        #region EventHandlers

        private bool _otherChangeCursor = false;
        /// <summary>
        /// Another tool's activation turns off both info tools. _otherChangeCursor is set only for
        /// these two setter calls so they skip resetting the cursor when that tool asked to change
        /// it, then it is cleared so later deactivations restore the arrow.
        /// </summary>
        private void MapPluginOnMapToolActivate(string sender, bool changeCursor)
        {
            if (!sender.Equals(this.ToString()))
            {
                _otherChangeCursor = changeCursor;
                ParcelInfoClicked = false;
                BuildingInfoClicked = false;
                _otherChangeCursor = false;
            }
        }
        #endregion

      

        /// <summary>
        /// Requests a report for a known id without any map lookup; it does nothing when no client
        /// exists.
        /// </summary>
        public void GenerateWsdpPdf(WsdpTypeEnum wsdpType, long id)
        {
            if (_client == null)
            {
                return;
            }
            switch (wsdpType)
            {
                case WsdpTypeEnum.Parcel:
                    // The returned task is not awaited, so the resulting file is not opened here.
                    _client.GetParcelPDFReportAsync(id);
                    break;
                case WsdpTypeEnum.Building:
                    _client.GetBuildingPDFReportAsync(id);
                    break;
            }
        }
    }
}
