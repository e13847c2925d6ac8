/*
 * Connects the plugin's ribbon buttons, visibility panels and map context-menu items, each looked
 * up from the control manager by its menu type, to the view model's state, and adds the zoom and
 * position-click helpers those controls call. Visibility bindings read permission flags on
 * _properties; checked states mostly follow _orModel properties such as ActiveMapTool; commands
 * call into the zoom, position-click and create methods. Binding sources are taken from the fields
 * when InitializeControls runs, so _properties, _orModel and _mapVisualizer must already be
 * assigned by then. The lookup helper maps a feature type and id to the collection that holds it,
 * which lets outside callers zoom to a feature knowing only its type and id.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using GisPublicContracts.IntegrationInterfaces;
using WELNEVEL.Commons.EsriUtils;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.Extensions;
using WELNEVEL.Commons.Utils.WPF;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.OrGISPlugin.Converters;
using WELNEVEL.OrGISPlugin.Model;
using WELNEVEL.OrGISPlugin.Model.IkisFeatures;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;
using WELNEVEL.OrGISPlugin.MenuItems.IncidentActionsGroup;
using WELNEVEL.OrGISPlugin.MenuItems.MapContextMenu;
using WELNEVEL.OrGISPlugin.MenuItems.SirenContextGroup;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationDTOs.IncidentDTO;
using WELNEVEL.OrGISPlugin.MenuItems.VisibilityExpander;
using WELNEVEL.OrGISPlugin.MenuItems.TargetingGroup;
using WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup;
using Telerik.Windows.Controls;
using WELNEVEL.OrGISPlugin.MenuItems.ObjectsActionsGroup;
using GisPublicContracts.IntegrationDTOs.FireUnitDTO;
using GisPublicContracts.IntegrationDTOs.ObjectDTO;
using GisPublicContracts.IntegrationDTOs.TermActionDTO;
using GisPublicContracts.IntegrationDTOs.ZpvDTO;
using GisPublicContracts.IntegrationDTOs.SirenyDTO;
using GisPublicContracts.IntegrationDTOs.VehicleDTO;
using BooleanToVisibilityConverter = System.Windows.Controls.BooleanToVisibilityConverter;

namespace WELNEVEL.OrGISPlugin.ViewModels
{
    public partial class OrViewModel : INotifyPropertyChanged, WELNEVEL.GisCore.ScrutorInterfaces.IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Must run once, after the model objects exist. Every control is fetched with an "as"
        /// cast, so a control of an unexpected type comes back as null and its block is skipped
        /// instead of throwing.
        /// </summary>
        public void InitializeControls(WELNEVEL.GisCore.IControlManager controlManager)
        {
            // The incident ribbon group is shown only while CanEdit is true.
            // BooleanToVisibilityConverter turns false into Collapsed, so the group takes up no
            // space.
            controlManager.GetMenuControl(typeof(WELNEVEL.OrGISPlugin.MenuItems.IncidentActionsGroup.IncidentActionsRibbonGroup)).Control.SetBinding(Telerik.Windows.Controls.RadRibbonGroup.VisibilityProperty,
                new Binding("CanEdit") { Source = _properties, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new BooleanToVisibilityConverter() });

            // The objects group's visibility depends on six permission flags at once.
            // ObjectsGroupVisibilityConverter combines them, and a change to any one of them makes
            // it re-evaluate. OneWay because a visibility cannot be written back into six values.
            controlManager.GetMenuControl(typeof(WELNEVEL.OrGISPlugin.MenuItems.ObjectsActionsGroup.ObjektyActionsRibbonGroup)).Control.SetBinding(Telerik.Windows.Controls.RadRibbonGroup.VisibilityProperty,
                new MultiBinding() { Bindings = { new Binding("CanEdit") { Source = _properties, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged },
                        new Binding("CanCreateObject") { Source = _properties, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged },
                        new Binding("CanMoveObject") { Source = _properties, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged },
                        new Binding("CanMoveFireUnit") { Source = _properties, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged },
                        new Binding("CanNewFeatureFromMap") { Source = _properties, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged },
                        new Binding("EnabledMoveVehicle") { Source = _properties, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged }
                    },
                Mode = BindingMode.OneWay,
                Converter = new ObjectsGroupVisibilityConverter()
                });

            // The new-incident toggle is kept in a field so other parts of the class can reach it.
            _newIncidentBtn = controlManager.GetMenuControl(typeof(WELNEVEL.OrGISPlugin.MenuItems.IncidentActionsGroup.NewIncidentRibbonButton)).Control as RadRibbonToggleButton;
            if (_newIncidentBtn != null)
            {
                // Shares mapToolButton_Checked with the other map-tool toggles.
                _newIncidentBtn.Checked += mapToolButton_Checked;
                // TwoWay through the converter: a change of the model's ActiveMapTool checks or
                // unchecks the button, and checking it by hand is converted back into the model.
                _newIncidentBtn.SetBinding(RadRibbonToggleButton.IsCheckedProperty,
                    new Binding("ActiveMapTool") { Source = _orModel, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new MapToolToIsNewIncidentBoolConverter() });
                _newIncidentBtn.SetBinding(Telerik.Windows.Controls.RadRibbonToggleButton.VisibilityProperty,
                    new Binding("CanCreateIncident") { Source = _properties, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new BooleanToVisibilityConverter() });
            }

            _selectIncidentBtn = controlManager.GetMenuControl(typeof(WELNEVEL.OrGISPlugin.MenuItems.IncidentActionsGroup.SelectIncidentRibbonButton)).Control as RadRibbonToggleButton;
            if (_selectIncidentBtn != null)
            {
                // Registered before the IsChecked binding is attached, so a check driven by the
                // binding also reaches the handler.
                _selectIncidentBtn.Checked += mapToolButton_Checked;
                _selectIncidentBtn.SetBinding(RadRibbonToggleButton.IsCheckedProperty,
                    new Binding("ActiveMapTool") { Source = _orModel, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new MapToolToIsSelectIncidentBoolConverter() });
                _selectIncidentBtn.SetBinding(RadRibbonToggleButton.VisibilityProperty,
                    new Binding("CanSelectIncident") { Source = _properties, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new BooleanToVisibilityConverter() });
            }

            _moveIncidentBtn = controlManager.GetMenuControl(typeof(WELNEVEL.OrGISPlugin.MenuItems.IncidentActionsGroup.MoveIncidentRibbonButton)).Control as RadRibbonToggleButton;
            if (_moveIncidentBtn != null)
            {
                // The move tool works through drag-and-drop on both incident layers, normal and
                // selected, so both are enabled together. Without the second call, selected
                // incidents could not be dragged.
                _moveIncidentBtn.Checked += (sender, args) => {
                    // Passing null as the third argument keeps whatever default EnableDragDrop
                    // applies.
                    _mapWindow.EnableDragDrop(_mapVisualizer.IncidentGraphicsLayer.Id, true, null);
                    _mapWindow.EnableDragDrop(_mapVisualizer.SelectedIncidentsGraphicsLayer.Id, true, null);
                };
                // Unchecking removes drag-and-drop from the same two layers, leaving them as they
                // were before the tool was on.
                _moveIncidentBtn.Unchecked += (sender, args) => {
                    _mapWindow.DisableDragDrop(_mapVisualizer.IncidentGraphicsLayer.Id);
                    _mapWindow.DisableDragDrop(_mapVisualizer.SelectedIncidentsGraphicsLayer.Id);
                };
                _moveIncidentBtn.SetBinding(RadRibbonToggleButton.IsCheckedProperty,
                    new Binding("ActiveMapTool") { Source = _orModel, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new MapToolToIsMoveIncidentBoolConverter() });
                _moveIncidentBtn.SetBinding(Telerik.Windows.Controls.RadRibbonToggleButton.VisibilityProperty,
                    new Binding("CanMoveIncident") { Source = _properties, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new BooleanToVisibilityConverter() });
                // The button is enabled only while _orModel.CanMoveAll is true, on top of the
                // visibility rule from CanMoveIncident.
                _moveIncidentBtn.SetBinding(RadRibbonToggleButton.IsEnabledProperty,
                    new Binding("CanMoveAll") { Source = _orModel, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            }

            // The button is a local because nothing outside this method uses it after setup.
            RadRibbonToggleButton newFeatureFromMapButton = controlManager.GetMenuControl(typeof(WELNEVEL.OrGISPlugin.MenuItems.IncidentActionsGroup.NewFeatureFromMapRibbonButton)).Control as RadRibbonToggleButton;
            if (newFeatureFromMapButton != null)
            {
                newFeatureFromMapButton.Checked += mapToolButton_Checked;
                newFeatureFromMapButton.SetBinding(RadRibbonToggleButton.IsCheckedProperty,
                    new Binding("ActiveMapTool") { Source = _orModel, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new MapToolToNewMapFeatureFromMapBoolConverter() });
                newFeatureFromMapButton.SetBinding(Telerik.Windows.Controls.RadRibbonToggleButton.VisibilityProperty,
                    new Binding("CanNewFeatureFromMap") { Source = _properties, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new BooleanToVisibilityConverter() });
            }

            // The expander is cast from the GetMenuControl result itself, not from its Control
            // property, because its checkbox members are reached directly.
            DynamicLayersVisibilityExpander _dynamicLayersVisibilityExpander = controlManager.GetMenuControl(typeof(WELNEVEL.OrGISPlugin.MenuItems.VisibilityExpander.DynamicLayersVisibilityExpander))
                as DynamicLayersVisibilityExpander;
            if (_dynamicLayersVisibilityExpander != null)
            {
                // The siren checkbox and the visualizer's SireneLayerVisible stay in sync in both
                // directions.
                _dynamicLayersVisibilityExpander.ShowSireneCheckBox.SetBinding(RadToggleButton.IsCheckedProperty,
                    new Binding("SireneLayerVisible") { Source = _mapVisualizer, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            }

            var visibilityIncidentFeaturesWrapPanel = controlManager.GetMenuControl(typeof(VisibilityIncidentFeaturesWrapPanel))as VisibilityIncidentFeaturesWrapPanel;
            if (visibilityIncidentFeaturesWrapPanel != null)
            {
                // The binding writes IncidentLabelVisible as the checkbox changes, and the command
                // below then asks for a symbol refresh so labels appear or vanish on the map.
                visibilityIncidentFeaturesWrapPanel.ShowIncidentLabelsCheckBox.SetBinding(RadToggleButton.IsCheckedProperty,
                    new Binding("IncidentLabelVisible") { Source = _orModel, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

                // The null-conditional calls make this a no-op when the visualizer or its throttle
                // delegate is missing.
                visibilityIncidentFeaturesWrapPanel.ShowIncidentLabelsCheckBox.Command = new RelayCommand(o => {
                    _mapVisualizer?.UpdateSymbolThrottleTimer?.Invoke();
                });
            }

            Telerik.Windows.Controls.RadRibbonGroup targetingGroup = controlManager.GetMenuControl(typeof(WELNEVEL.OrGISPlugin.MenuItems.TargetingGroup.TargetingGroup)).Control
                as Telerik.Windows.Controls.RadRibbonGroup;
            if (targetingGroup != null)
            {
                // Bound directly with no converter, so ShowTrackPauseButton supplies the group's
                // visibility value as it is.
                targetingGroup.SetBinding(Telerik.Windows.Controls.RadRibbonGroup.VisibilityProperty,
                    new Binding("ShowTrackPauseButton") { Source = _orModel, Mode = BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            }
            RadRibbonToggleButton pauseTargetButton = controlManager.GetMenuControl(typeof(WELNEVEL.OrGISPlugin.MenuItems.TargetingGroup.PauseTargetButton)).Control
                as RadRibbonToggleButton;
            if (pauseTargetButton != null)
            {
                // TwoWay, so the pause state shown on the button matches the model's
                // TrackingPaused.
                pauseTargetButton.SetBinding(Telerik.Windows.Controls.RadRibbonToggleButton.IsCheckedProperty,
                    new Binding("TrackingPaused") { Source = _orModel, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged});

                // The button's command runs SetTrackingPause when the button is pressed.
                pauseTargetButton.Command = new RelayCommand(p => {
                    SetTrackingPause();
                });
            }

            _zoomToIncCallerButton = controlManager.GetMenuControl(typeof(WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup.ZoomToIncCallerButton)).Control
                as RadRibbonButton;
            if (_zoomToIncCallerButton != null)
            {
                // The second lambda is the command's can-execute check: the button is disabled
                // unless IsCallerActive is true.
                _zoomToIncCallerButton.Command = new RelayCommand(p => {
                    ZoomToIncAndCaller();
                }, p => {
                    return IsCallerActive;
                }); 
            }  

            _zoomToCallerButton = controlManager.GetMenuControl(typeof(WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup.ZoomToCallerButton)).Control
                as RadRibbonButton;
            if (_zoomToCallerButton != null)
            {
                // Enabled only while the model has a caller graphic to zoom to.
                _zoomToCallerButton.Command = new RelayCommand(p => {
                    ZoomToCaller();
                }, p => {
                    return _orModel.CallerGraphic != null;
                });
            }

            RadRibbonButton zoomToIncButton = controlManager.GetMenuControl(typeof(WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup.ZoomToIncButton)).Control
                as RadRibbonButton;
            if (zoomToIncButton != null)
            {
                zoomToIncButton.Command = new RelayCommand(p => {
                    ZoomToSelected();
                });
            }

            RadRibbonButton zoomToAllIncButton = controlManager.GetMenuControl(typeof(WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup.ZoomToAllIncButton)).Control
                as RadRibbonButton;
            if (zoomToAllIncButton != null)
            {
                zoomToAllIncButton.Command = new RelayCommand(p => {
                    // Zooms to the extent of every incident in OrModel.AllHandledIncidents.
                    ZoomToMapFeatures(OrModel.AllHandledIncidents);
                });
            }

            RadRibbonButton zoomToAllVehiclesButton = controlManager.GetMenuControl(typeof(WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup.ZoomToAllVehiclesButton)).Control
                as RadRibbonButton;
            if (zoomToAllVehiclesButton != null)
            {
                zoomToAllVehiclesButton.Command = new RelayCommand(p => {
                    // Passes the vehicle collection's Items, so the zoom covers every handled
                    // vehicle.
                    ZoomToMapFeatures(OrModel.HandledVehicles.Items);
                });
            }

            RadRibbonButton zoomToFullExtentButton = controlManager.GetMenuControl(typeof(WELNEVEL.OrGISPlugin.MenuItems.ZoomRibbonGroup.ZoomToFullExtentButton)).Control
                as RadRibbonButton;
            if (zoomToFullExtentButton != null)
            {
                zoomToFullExtentButton.Command = new RelayCommand(p => {
                    // Zooms to the fixed EsriConstants.FullCrExtent, whatever features are loaded.
                    _mapWindow.ZoomToAsync(EsriConstants.FullCrExtent);
                });
            }

            RadRibbonToggleButton positionClickRibbonToggleButton = controlManager.GetMenuControl(typeof(WELNEVEL.OrGISPlugin.MenuItems.IncidentActionsGroup.PositionClickRibbonToggleButton)).Control
                as RadRibbonToggleButton;
            if (positionClickRibbonToggleButton != null)
            {
                // Uses its own Checked handler instead of mapToolButton_Checked, because
                // position-click mode is tracked by this view model's IsPositionClick and not by
                // ActiveMapTool.
                positionClickRibbonToggleButton.Checked += positionClickRibbonToggleButton_Checked;

                // The source is the view model itself. DoPositionClick resets IsPositionClick to
                // false, which unchecks this button through the binding.
                positionClickRibbonToggleButton.SetBinding(RadRibbonToggleButton.IsCheckedProperty,
                    new Binding("IsPositionClick") { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
                positionClickRibbonToggleButton.SetBinding(Telerik.Windows.Controls.RadRibbonToggleButton.VisibilityProperty,
                    new Binding("CanPositionClick") { Source = _properties, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new BooleanToVisibilityConverter() });
            }

            MenuItem positionClickMenuItem = controlManager.GetMenuControl(typeof(WELNEVEL.OrGISPlugin.MenuItems.MapContextMenu.PositionClickMenuItem)).Control
                as MenuItem;
            if (positionClickMenuItem != null)
            {
                // Uses _currenPosition, the map point stored for the context menu, so the position
                // reported is where the menu was opened, not where the item was clicked.
                positionClickMenuItem.Command = new RelayCommand(o => {
                    DoPositionClick(_currenPosition);
                });
                positionClickMenuItem.SetBinding(MenuItem.VisibilityProperty, new Binding("CanPositionClick")
                {
                    Source = _properties,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new BooleanToVisibilityConverter()
                });
            }

            // čm klik do mapy nad prázdné místo
            MenuItem newIncidentMenuItem = controlManager.GetMenuControl(typeof(WELNEVEL.OrGISPlugin.MenuItems.MapContextMenu.NewIncidentMenuItem)).Control
                as MenuItem;
            // A null second argument means the new incident is created from the map position
            // alone.
            if (newIncidentMenuItem != null)
            {
                newIncidentMenuItem.Command = new RelayCommand(o => {
                    CreateNewIncident(_currenPosition, null);
                });
                newIncidentMenuItem.SetBinding(MenuItem.VisibilityProperty, new Binding("CanCreateIncident")
                {
                    Source = _properties,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new BooleanToVisibilityConverter()
                });
            }

            FindNearestMenuItem findNearestMenuItem = controlManager.GetMenuControl(typeof(WELNEVEL.OrGISPlugin.MenuItems.MapContextMenu.FindNearestMenuItem))
                as FindNearestMenuItem;
            if (findNearestMenuItem != null)
            {
                // Each submenu entry gets one of the view model's ready-made find-nearest
                // commands.
                findNearestMenuItem.JPOMenuItem.Command = FindNearestJPOCommand;
                findNearestMenuItem.IncidentMenuItem.Command = FindNearestIncidentCommand;
                findNearestMenuItem.IncidentFromStackMenuItem.Command = FindNearestIncidentFromStackCommand;
                findNearestMenuItem.VehicleMenuItem.Command = FindNearestVehicleCommand;
            }

            var sirenContextGroup = controlManager.GetMenuControl(typeof(SirenContextualGroup)).Control;
            if (sirenContextGroup != null)
            {
                // TwoWay: the siren contextual ribbon group becomes active while a siren is
                // selected.
                sirenContextGroup.SetBinding(Telerik.Windows.Controls.RadRibbonContextualGroup.IsActiveProperty,
                    new Binding("IsSireneSelected") { Source = _orModel, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            }

            var sirenRibbonTab = controlManager.GetMenuControl(typeof(SirenRibbonTab)).Control;
        }

        // requests.DoPositionClick
        private void DoPositionClick(MapPoint position)
        {
            // A null position sends nothing, but position-click mode is still switched off below.
            if (position != null)
            {
                // Map points are in SpatialReferenceSjtsk. The external adapter takes WGS84, so
                // the [X, Y] pair is converted first. Index 0 of the result is passed first and
                // index 1 second.
                double[] wgsCoords = CoordinateConverter.Convert(new double[] { position.X, position.Y }, EsriConstants.SpatialReferenceSjtsk, EsriConstants.SpatialReferenceWgs84);
                // Guards against a result with fewer than two values. For example, a one-element
                // array invokes nothing, where indexing [1] would throw.
                if (wgsCoords.Length > 1)
                {
                    _ralriroAdapter.InvokePositionClick(wgsCoords[0], wgsCoords[1]);
                }
            }
            // Runs on every path, so one click or menu action ends the mode whether or not a
            // position was sent.
            IsPositionClick = false;
        }

        /// <summary>
        /// Picks the collection from the type and returns the first feature whose DynamicFeature.Id
        /// matches, or null if none matches. The checks use ==, so only the exact listed types
        /// match; a subclass of a listed type falls through to null. Most branches accept both the
        /// DTO type and its Map* counterpart.
        /// </summary>
        private MapFeature GetMapFeatureByIdAndType(long id, Type type)
        {
            if (type == typeof(Vehicle))
            {
                return _orModel.HandledVehicles.FirstOrDefault(f => f.DynamicFeature.Id == id);
            }
            else if (type == typeof(Incident) || type == typeof(MapIncident))
            {
                return OrModel.AllHandledIncidents.FirstOrDefault(f => f.DynamicFeature.Id == id);
            }
            else if (type == typeof(FireUnitFeature) || type == typeof(MapFireUnitFeature))
            {
                return _orModel.HandledFireUnitsFeatures.FirstOrDefault(f => f.DynamicFeature.Id == id);
            }
            else if (type == typeof(ObjectFeature) || type == typeof(MapObjektFeature))
            {
                return _orModel.HandledIkisObjektFeatures.FirstOrDefault(f => f.DynamicFeature.Id == id);
            }
            else if (type == typeof(TermActionFeature) || type == typeof(MapTermActionFeature))
            {
                // Term actions are looked up in the term-action features first, then in the camp
                // features. An id found only among camp features is still returned for the
                // TermActionFeature types.
                return _orModel.HandedTermActionFeatures.FirstOrDefault(f => f.DynamicFeature.Id == id) ??
                    _orModel.HandledCampFeatures.FirstOrDefault(f => f.DynamicFeature.Id == id);
            }
            else if (type == typeof(CampMapTermActionFeature))
            {
                // CampMapTermActionFeature looks only in the camp features, skipping the
                // term-action collection.
                return _orModel.HandledCampFeatures.FirstOrDefault(f => f.DynamicFeature.Id == id);
            }
            else if (type == typeof(ZpvFeature) || type == typeof(MapZpvFeature))
            {
                return _orModel.HandledZpvFeatures.FirstOrDefault(f => f.DynamicFeature.Id == id);
            }
            else if (type == typeof(SirenFeature) || type == typeof(MapVoxFeature))
            {
                return _orModel.HandledVoxSirenFeatures.FirstOrDefault(f => f.DynamicFeature.Id == id);
            }
            else if (type == typeof(MapVehicleAED))
            {
                return _orModel.HandledAEDVehicles.FirstOrDefault(f => f.DynamicFeature.Id == id);
            }
            else if (type == typeof(MapVehicleFR))
            {
                return _orModel.HandledFRVehicles.FirstOrDefault(f => f.DynamicFeature.Id == id);
            }
            else if (type == typeof(MapVehicleMR))
            {
                return _orModel.HandledMRVehicles.FirstOrDefault(f => f.DynamicFeature.Id == id);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Only point geometry is zoomed to, centred on the point at _properties.DefaultZoomScale.
        /// Any other geometry type is ignored.
        /// </summary>
        private void ZoomToDynamicFeature(Graphic graphic)
        {
            MapPoint point = graphic.Geometry as MapPoint;
            if (point != null)
            {
                _mapWindow.ZoomToAsync(point.X, point.Y, _properties.DefaultZoomScale);
            }
        }
        
        /// <summary>
        /// Same as the Graphic overload, but for a DTO feature whose geometry is the contract Point
        /// type. Any other geometry leaves the map unchanged.
        /// </summary>
        private void ZoomToDynamicFeature(DynamicFeature dynamicFeature)
        {
            if (dynamicFeature.Geometry is GisPublicContracts.IntegrationDTOs.GeometryDTO.Point)
            {
                var point = dynamicFeature.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
                _mapWindow.ZoomToAsync(point.X, point.Y, _properties.DefaultZoomScale);
            }
        }

        /// <summary>
        /// Returns false only when no feature of that type and id is found. A found feature returns
        /// true even when its geometry is not a point and no zoom happens.
        /// </summary>
        public bool ZoomToDynamicFeature(long id, Type type)
        {
            MapFeature mapFeature = GetMapFeatureByIdAndType(id, type);
            if (mapFeature == null)
            {
                return false;
            }

            if (mapFeature.DynamicFeature.Geometry is GisPublicContracts.IntegrationDTOs.GeometryDTO.Point)
            {
                var point = mapFeature.DynamicFeature.Geometry as GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
                // Zooms to the feature's own stored coordinates, not to any graphic on the map.
                _mapWindow.ZoomToAsync(point.X, point.Y, _properties.DefaultZoomScale);
            }
            return true;
        }
    }
}
