/*
 * Draws planned routes, read from an Oracle table, as colored lines on a map graphics layer, and
 * wires a ribbon button that zooms to them. OnImportsSatisfied resolves the plugin properties and
 * map visualizer and subscribes to property updates. The database helper is built only on an
 * update, so ShowPlannedRoute does nothing before the first one. Each drawn row sets IsRouteShown,
 * which gates the zoom command; ClearPlannedRoutes empties the layer and resets the flag.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Extensions.SystemExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.EsriUtils.WKTUtils;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.DbHelpers;
using WELNEVEL.GisCore.LogHelpers;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.OrGISPlugin.Utils;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using Esri.ArcGISRuntime.Tasks.NetworkAnalysis;
using Esri.ArcGISRuntime.UI;
using Graphic = Esri.ArcGISRuntime.UI.Graphic;
using Microsoft.Extensions.DependencyInjection;
using Telerik.Windows.Controls;

namespace WELNEVEL.OrGISPlugin.ViewModels {
    public class PlanningRouteViewModel : INotifyPropertyChanged, IPartImportsSatisfiedNotification {
        private readonly IServiceProvider _serviceProvider;

        public bool IsRouteShown {
            get => _isRouteShown;
            set {
                _isRouteShown = value;
                PropertyChanged.Raise(() => IsRouteShown);
            }
        }

        /// <summary>
        /// {0} takes the configured table name and :id/:type are bound from the parameter
        /// dictionary; SDO_UTIL.TO_WKTGEOMETRY returns the shape as WKT text in column 0.
        /// </summary>
        private const string CmdText =
            "select SDO_UTIL.TO_WKTGEOMETRY(SHAPE),barva,tooltip,id,typ from {0} where id = :id and typ = :type";

        private SimpleOracleDbHelper _sOracleDbHelper;
        private OrGISPluginProperties _properties;
        private static readonly ILogger<PlanningRouteViewModel> Logger = ApplicationLogging.CreateLogger<PlanningRouteViewModel>();
        private MapVisualizer _mapVisualizer;
        private bool _isRouteShown;

        public PlanningRouteViewModel(IServiceProvider serviceProvider) {
            _serviceProvider = serviceProvider;
        }
        
        /// <summary>
        /// Needs OnImportsSatisfied first, since the command uses the visualizer and the binding
        /// uses the properties object as its source. The inverted converter shows the button only
        /// while IsZZS is false.
        /// </summary>
        public void InitializeControls(IControlManager controlManager) {
            var r = controlManager.GetMenuControl(typeof(MenuItems.ZoomRibbonGroup.ZoomToPlannedRouteButton))
                .Control as RadRibbonButton;
            if (r != null) {
                r.Command = new RelayCommand(p => {
                    _mapVisualizer.ZoomToPlannedRoutes();
                }, p => IsRouteShown);
                r.SetBinding(UIElement.VisibilityProperty, new Binding("IsZZS") {
                    Source = _properties,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new Telerik.Windows.Controls.InvertedBooleanToVisibilityConverter()
                });
            }            
        }

        /// <summary>
        /// Rebuilt on every properties update, so later queries use the latest connection string.
        /// </summary>
        private void _properties_CommonPropertiesUpdated() {
            _sOracleDbHelper = new SimpleOracleDbHelper(_properties.ConnectionString);
        }

        /// <summary>
        /// Returns early before the first properties update or when the IsNull check on the
        /// planned-routes layer holds. A null reader result ends the call with nothing drawn.
        /// </summary>
        public async void ShowPlannedRoute(long id,long type, bool zoomToRoutes) {
            if (_sOracleDbHelper == null || _mapVisualizer.IsNull(p=>p.PlannedRoutesGraphicsLayer == null)) {
                return;
            }
            
            var prms = new Dictionary<string, object> {
                {"id", id},
                {"type", type}
            };
            var list = await _sOracleDbHelper.ExecuteReader(string.Format(CmdText, _properties.DojezdTableName), prms);
            if (list == null) {
                return;
            }
            
            list.ForEach(p => {
                // Each row has its own try, so a row with bad WKT or color is logged and skipped
                // while the rest are still drawn.
                try {
                    var geometryColumnValue = p[0].ToString();
                    var geometry = GeometryFromWKT.Parse(geometryColumnValue);
                    geometry = PolylineUtils.NormalizeCoords(geometry);
                    // Column 1 is read as hex without '#'. For example, "FF0000" becomes
                    // "#FF0000", which is opaque red (A=255, R=255, G=0, B=0), copied channel by
                    // channel into the System.Drawing color the symbol takes.
                    var mediaColor = ColorConverter.ConvertFromString("#" + p[1]) ?? Colors.Black;
                    var color = (Color) mediaColor;
                    var clr = System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
                    var gr = new Graphic {
                        Geometry = geometry,
                        Symbol = new SimpleLineSymbol {Width = 4, Color = clr, Style = SimpleLineSymbolStyle.Solid}
                    };
                    _mapVisualizer.PlannedRoutesGraphicsLayer.Graphics.Add(gr);
                    IsRouteShown = true;
                    // Runs after each added row, so several rows zoom several times.
                    if (zoomToRoutes) {
                        _mapVisualizer.ZoomToPlannedRoutes();
                    }
                }
                catch (Exception e) {
                    Logger.LogError(e, "Error while showing planned route");
                }
            });
        }
        
        /// <summary>
        /// Uses the same IsNull check as ShowPlannedRoute and leaves IsRouteShown unchanged when it
        /// returns early.
        /// </summary>
        public void ClearPlannedRoutes() {
            if (_mapVisualizer.IsNull(p=>p.PlannedRoutesGraphicsLayer == null)) {
                return;
            }
            _mapVisualizer.PlannedRoutesGraphicsLayer.Graphics.Clear();
            IsRouteShown = false;
        }
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnImportsSatisfied() {
            _properties = _serviceProvider.GetService<OrGISPluginProperties>();
            _mapVisualizer = _serviceProvider.GetService<MapVisualizer>();
            _properties.CommonPropertiesUpdated += _properties_CommonPropertiesUpdated;
        }
    }
}
