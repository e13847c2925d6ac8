/*
 * Connects the ribbon menu, the map's mouse events and the measurement state. The menu commands
 * set the model's mode and switch the map into Edit interaction. Each left click appends a point
 * to the model's point list and asks MapVisualizer to redraw. Once a first point exists, mouse
 * moves update the preview. A double click, a second click in circle mode or the clear item ends
 * the measurement by resetting the interaction mode, the model and the drawings. Services are
 * resolved and events are subscribed in OnImportsSatisfied, and commands are attached in
 * Initialized.
 */
using Esri.ArcGISRuntime.Geometry;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore.CommonProperties;
using Esri.ArcGISRuntime.UI.Controls;
using WELNEVEL.MeasureToolsPlugin.Model;
using WELNEVEL.MeasureToolsPlugin.Buttons;

namespace WELNEVEL.MeasureToolsPlugin
{
    public class MeasureToolsViewModel : ISingletonService, INotifyPropertyChanged, IPartImportsSatisfiedNotification
    {
        private readonly IServiceProvider _serviceProvider;

        private IControlManager _controlManager;
        private Controls _controls;
        private IMapPlugin _mapPlugin;

        private MeasureToolsPluginProperties _properties;
        private MapVisualizer _mapVisualizer;
        private MeasureModel _measureModel;

        public event PropertyChangedEventHandler PropertyChanged;

        public MeasureToolsViewModel(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// GetService returns null for a service that is not registered; _properties and _mapPlugin
        /// are dereferenced right here, so both must be registered before this runs.
        /// </summary>
        public void OnImportsSatisfied()
        {
            _controlManager = _serviceProvider.GetService<IControlManager>();
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
            _controls = _serviceProvider.GetService<Controls>();

            _properties = _serviceProvider.GetService<MeasureToolsPluginProperties>();
            _mapVisualizer = _serviceProvider.GetService<MapVisualizer>();
            _measureModel = _serviceProvider.GetService<MeasureModel>();

            _properties.CommonPropertiesUpdated += Properties_CommonPropertiesUpdated;

            _mapPlugin.MapMouseClick += _mapPlugin_MapMouseClick;
            _mapPlugin.MapMouseDoubleClick += MeasureToolsViewModel_MapMouseDoubleClick;
            _mapPlugin.MapMouseMove += _mapPlugin_MapMouseMove;

            // Marking the double tap as handled while a measurement mode is active keeps the
            // MapView from running its default double-tap zoom.
            _mapPlugin.MapView.GeoViewDoubleTapped += MapView_GeoViewDoubleTapped;
        }

        public void Initialized()
        {
            InitializeControls();
        }

        private void InitializeControls()
        {
            // If there is no control manager or the drop-down is not registered, no commands are
            // attached and the menu items do nothing.
            if (_controlManager?.GetMenuControl(typeof(MeasureDropDownButton)) is MeasureDropDownButton button)
            {
                button.LineMeasureTool.Command = new RelayCommand((object o) => {
                    ChangeMeasureMode(MeasurementMode.Line);
                });
                button.AreaMeasureTool.Command = new RelayCommand((object o) => {
                    ChangeMeasureMode(MeasurementMode.Polygon);
                });
                button.CircleMeasureTool.Command = new RelayCommand((object o) => {
                    ChangeMeasureMode(MeasurementMode.Circle);
                });
                button.ClearMeasureTool.Command = new RelayCommand((object o) => {
                    // Setting the mode to None already clears the points in the model's setter;
                    // EndAndCleanMeasures then also resets the map interaction and removes the
                    // drawn graphics.
                    ChangeMeasureMode(MeasurementMode.None);
                    EndAndCleanMeasures();
                });
            }
        }

        private void Properties_CommonPropertiesUpdated()
        {
            // Enabled true shows the whole measurement group; false collapses it so it takes no
            // space in the ribbon.
            _controls.MeasureRibbonGroup.Control.Visibility = _properties.Enabled ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Ignores clicks when no mode is active and ignores right clicks; otherwise it dispatches
        /// on the mode. Line and polygon clicks keep adding vertices. In circle mode the first
        /// click adds the centre point. The next click, for example at B after a centre at A, does
        /// not add B; it ends the measurement and erases it.
        /// </summary>
        private void _mapPlugin_MapMouseClick(MapPoint mapPoint, Point position, MouseButtonEventArgs e)
        {
            if (_measureModel.MeasurementMode == MeasurementMode.None)
            {
                return;
            }

            if (e.ChangedButton == System.Windows.Input.MouseButton.Right)
            {
                return;
            }

            if (_measureModel.MeasurementMode == MeasurementMode.Line)
            {
                DrawPolyLine(mapPoint);
            }
            else if (_measureModel.MeasurementMode == MeasurementMode.Circle && _measureModel.MapPointsToDraw.LastOrDefault() != null)
            {
                EndAndCleanMeasures();
            }
            else if (_measureModel.MeasurementMode == MeasurementMode.Circle)
            {
                DrawCircleArea(mapPoint);
            }
            else if (_measureModel.MeasurementMode == MeasurementMode.Polygon)
            {
                DrawPolygon(mapPoint);
            }
        }

        private void MeasureToolsViewModel_MapMouseDoubleClick(MapPoint mapPoint, Point position, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Right)
            {
                return;
            }

            if (_measureModel.MeasurementMode == MeasurementMode.None)
            {
                return;
            }

            // A double click ends and clears any active measurement, including a line or polygon
            // in progress.
            EndAndCleanMeasures();
        }

        private void _mapPlugin_MapMouseMove(MapPoint position, MouseEventArgs e)
        {
            if (_measureModel.MeasurementMode == MeasurementMode.None)
            {
                return;
            }

            // Previews start only after the first click has stored a point.
            if (_measureModel.MapPointsToDraw.LastOrDefault() == null)
            {
                return;
            }

            if (_measureModel.MeasurementMode == MeasurementMode.Line)
            {
                _mapVisualizer.UpdateRubberPolyline(position);
            }
            else if (_measureModel.MeasurementMode == MeasurementMode.Circle)
            {
                // Circle mode updates both the circle preview and the rubber polyline for the
                // current mouse position.
                _mapVisualizer.UpdateCircleArea(position);
                _mapVisualizer.UpdateRubberPolyline(position);
            }
            else if (_measureModel?.MeasurementMode == MeasurementMode.Polygon)
            {
                _mapVisualizer.UpdatePolygon(position);
            }
        }

        private void MapView_GeoViewDoubleTapped(object sender, GeoViewInputEventArgs e)
        {
            if (_measureModel != null && _measureModel.MeasurementMode != MeasurementMode.None)
            {
                e.Handled = true;
            }
        }

        private void ChangeMeasureMode(MeasurementMode measurementMode)
        {
            // Picking the mode that is already active leaves the stored points in place, because
            // the model's setter ignores equal values; picking a different mode discards them. The
            // map switches to Edit interaction in either case.
            _measureModel.MeasurementMode = measurementMode;
            _mapPlugin.SetMapInteractionMode(MapInteractionMode.Edit);
        }

        private void DrawPolyLine(MapPoint position)
        {
            _measureModel.MapPointsToDraw.Add(position);
            _mapVisualizer.UpdatePolyline();
        }

        private void DrawCircleArea(MapPoint position)
        {
            _measureModel.MapPointsToDraw.Add(position);
            _mapVisualizer.UpdateCircleArea(position);
        }

        private void DrawPolygon(MapPoint position)
        {
            _measureModel.MapPointsToDraw.Add(position);
            _mapVisualizer.UpdatePolygon();
        }

        private void EndAndCleanMeasures()
        {
            // The map interaction returns to None first, then the model resets its mode, points
            // and distance, and finally the visualizer removes the drawn measures.
            _mapPlugin.SetMapInteractionMode(MapInteractionMode.None);
            _measureModel.ClearModel();
            _mapVisualizer.ClearMeasures();
        }
    }
}
