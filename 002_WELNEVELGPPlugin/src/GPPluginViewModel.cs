/*
 * Drives the geoprocessing panel. It holds an elevation task and a visibility task; the one picked
 * through ShowGPElevation or ShowGPVisibility becomes CurrentGPTask. A DrawingTool collects the
 * input geometry. OnImportsSatisfied resolves services and hooks settings updates and map
 * mouse-up. Initialized must follow it, because it creates the tasks, selects the elevation task
 * and builds the expander panel. Commands draw input (a polyline for elevation, a point for
 * visibility), start and stop a task, and remove input or results. Hovering over the profile chart
 * marks the matching spot on the map.
 */
using NLog;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Editing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Telerik.Charting;
using Telerik.Windows.Controls;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore.Expander;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.GPPlugin.Graphics;
using WELNEVEL.GPPlugin.Models;
using TelerikUtils.PredefinedDialogs;
using HorizontalAlignment = System.Windows.HorizontalAlignment;

namespace WELNEVEL.GPPlugin
{
    public class GPPluginViewModel : IPartImportsSatisfiedNotification, INotifyPropertyChanged
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        private ILogger<GPPlugin> _logger;
        private IServiceProvider _serviceProvider;
        private GPPluginProperties _properties;
        private INotificationManager? _notificationManager;
        private IMapPlugin? _mapPlugin;
        private IExpanderManager? _expanderManager;
        private MapVisualizer? _mapVisualizer;
        private GPControl? _gpControl;
        private GPElevationTask _elevationGpTask;
        private GPVisibilityTask _visibilityGpTask;
        /// <summary>
        /// Task that the commands act on; OnPropertyChanged switches it between the elevation and
        /// visibility tasks.
        /// </summary>
        private GPAnalyzationTask _currentGpTask;

        private RelayCommand _startGPTaskCmd;
        private RelayCommand _stopGPTaskCmd;
        private RelayCommand _removeResultCmd;
        private RelayCommand _drawGraphicCmd;
        private RelayCommand _removeGraphicCmd;

        private DrawingTool _drawingTool;

        private bool _showGPElevation;
        private bool _showGPVisibility;
        /// <summary>
        /// Id of the registered expander, used to recognise its own state changes.
        /// </summary>
        private int _expanderId;

        public event PropertyChangedEventHandler? PropertyChanged;
        private bool _isBusy;

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                PropertyChanged.Raise(() => IsBusy);
            }
        }

        public bool ShowGPElevation
        {
            get
            {
                return _showGPElevation;
            }
            set
            {
                _showGPElevation = value;
                PropertyChanged.Raise(() => ShowGPElevation);
            }
        }
        public bool ShowGPVisibility
        {
            get
            {
                return _showGPVisibility;
            }
            set
            {
                _showGPVisibility = value;
                PropertyChanged.Raise(() => ShowGPVisibility);
            }
        }
        public GPPluginProperties? Properties => _properties;
        public GPElevationTask ElevationGPTask
        {
            get => _elevationGpTask;
            set
            {
                _elevationGpTask = value;
                PropertyChanged.Raise(() => ElevationGPTask);
            }
        }

        public GPAnalyzationTask CurrentGPTask
        {
            get => _currentGpTask;
            set
            {
                _currentGpTask = value;
                PropertyChanged.Raise(() => CurrentGPTask);
            }
        }
        public GPVisibilityTask VisibilityGPTask
        {
            get => _visibilityGpTask;
            set
            {
                _visibilityGpTask = value;
                PropertyChanged.Raise(() => VisibilityGPTask);
            }
        }

        public IMapPlugin? MapPlugin => _mapPlugin;
        public INotificationManager? NotificationManager => _notificationManager;

        public MapVisualizer? MapVisualizer => _mapVisualizer;

        public GPPluginViewModel(IServiceProvider serviceProvider, ILogger<GPPlugin> logger)
        {
            _logger = logger;
            _serviceProvider = serviceProvider;
        }

        public void OnImportsSatisfied()
        {
            _expanderManager = _serviceProvider.GetService<IExpanderManager>();
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
            _notificationManager = _serviceProvider.GetService<INotificationManager>();
            _properties = _serviceProvider.GetService<GPPluginProperties>();
            _mapVisualizer = _serviceProvider.GetService<MapVisualizer>();
            // The map plugin and visualizer may be null here; DrawingTool calls them only through
            // null-conditional access.
            _drawingTool = new DrawingTool(_mapPlugin, _mapVisualizer);
            if (_properties != null)
            {
                _properties.CommonPropertiesUpdated += PropertiesOnCommonPropertiesUpdated;
            }

            if (_mapPlugin != null)
            {
                _mapPlugin.MapMouseUp += MapMouseUp;
            }
        }

        public void Initialized()
        {
            ElevationGPTask = new GPElevationTask(this);
            VisibilityGPTask = new GPVisibilityTask(this);


            // The handler is attached before ShowGPElevation is set, so that setting it selects
            // the elevation task as CurrentGPTask.
            PropertyChanged += OnPropertyChanged;

            ShowGPElevation = true;
            InicializeControls();
        }
        private void InicializeControls()
        {
            // Without a notification manager or an expander manager, no panel, button or menu
            // binding is created.
            if (_notificationManager == null || _expanderManager == null)
            {
                return;
            }

            _gpControl = new GPControl(_notificationManager) { DataContext = this };
            _gpControl.chart.MouseMove += Chart_MouseMove;
            _gpControl.chart.MouseLeave += Chart_MouseLeave;

            IExpanderManager.ExpanderData data = _expanderManager.RegisterExpander(_gpControl, "Analýzy (Geoprocessing)",
                "/WELNEVEL.GPPlugin;component/Images/Geoprocessing32.png", "OthersRibbonTab/SettingsRibbonGroup/", 0, 600, 800,
                new Tuple<string, int>("", 0));
            _expanderId = data.Id;
            FrameworkElement button = data.ToggleButton;
            // The toggle button is shown only while IsEnabledGPTask is true.
            button.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(Properties.IsEnabledGPTask))
            {
                Source = _properties!, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new System.Windows.Controls.BooleanToVisibilityConverter()
            });
            ToolTip tooltip = new ToolTip();
            tooltip.Content = "Otevře panel s přednastavenými analýzami (nástroje pro geoprocessing)";
            button.ToolTip = tooltip;
            // The source is the task object current at this point: the elevation task, selected
            // just before in Initialized.
            data.BusyIndicator.SetBinding(RadBusyIndicator.IsBusyProperty, new Binding(nameof(IsBusy)) { Source = CurrentGPTask });
            _expanderManager.ControlStateChanged += ExpanderControlerOnControlStateChanged;

            // The map context menu item "Analýzy" opens the same panel and shows only while the tool is enabled.
            if (_serviceProvider.GetService<MenuItems.GPMenuItem>()?.Control is MenuItem gpMenuItem)
            {
                gpMenuItem.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(Properties.IsEnabledGPTask))
                {
                    Source = _properties!, Converter = new System.Windows.Controls.BooleanToVisibilityConverter()
                });
                // The menu item opens the panel by checking the expander's toggle button.
                gpMenuItem.Command = new RelayCommand(_ => data.ToggleButton.IsChecked = true);
            }
        }
        private void Chart_MouseLeave(object sender, MouseEventArgs e)
        {
            MapVisualizer?.ClearLineHelper();
        }
        /// <summary>
        /// Finds the bar under the cursor and marks the matching map point. When slots overlap, the
        /// last matching point across all bar series wins. For example, a bar with CollectionIndex
        /// 3 shows a red marker with a white outline at Result.GetMapPoint(3).
        /// </summary>
        private void Chart_MouseMove(object sender, MouseEventArgs e)
        {
            var chart = (Telerik.Windows.Controls.RadCartesianChart)sender;
            CategoricalDataPoint? foundDataPoint = null;


            var cPoint = e.GetPosition(chart);
            foreach (var series in chart.Series)
            {
                if (series is not Telerik.Windows.Controls.ChartView.BarSeries barSeries)
                {
                    continue;
                }
                foreach (CategoricalDataPoint dataPoint in barSeries.DataPoints)
                {
                    if (dataPoint.LayoutSlot.Contains(cPoint.X, cPoint.Y))
                    {
                        foundDataPoint = dataPoint;
                    }
                }
            }

            // The previous marker is always removed, so moving off the bars leaves none.
            MapVisualizer?.ClearLineHelper();
            if (foundDataPoint is not null && ElevationGPTask.Result != null)
            {
                int collectionIndex = foundDataPoint.CollectionIndex;
                MapPoint? mp = ElevationGPTask.Result.GetMapPoint(collectionIndex);

                var simpleLineSymbol = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, System.Drawing.Color.White, 3);
                var simpleMarkerSymbol = new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, System.Drawing.Color.Red, 10)
                {
                    Outline = simpleLineSymbol
                };
                Graphic graphic = new Graphic(mp, simpleMarkerSymbol);
                MapVisualizer?.AddLineHelper(graphic);
            }
        }

        /// <summary>
        /// Runs only for a completed task and after the user confirms. It removes both the input
        /// graphic and the task's result.
        /// </summary>
        private void RemoveResultImpl()
        {
            if (CurrentGPTask?.IsCompleted == true)
            {
                if (RadWindowHelper.ShowQuestionMB("Chcete odstranit výstupní grafiku?", "Odstranit grafiku"))
                {
                    _drawingTool.Clear();
                    CurrentGPTask.Clear();
                }
            }
        }
        /// <summary>
        /// Asks for confirmation only when an input graphic exists, and clears it only if the user
        /// agrees.
        /// </summary>
        private void SmazatVstupniGrafiku()
        {
            if (_drawingTool.HasGraphics())
            {
                if (RadWindowHelper.ShowQuestionMB("Chcete odstranit vstupní grafiku?", "Odstranit grafiku"))
                {
                    _drawingTool.Clear();
                }
            }
        }
        private void ExpanderControlerOnControlStateChanged(int id, bool isWindow)
        {
            if (id == _expanderId)
            {
                // A floating window gets height up to 5000 and stretches; the docked panel is
                // capped at 500 and centred.
                _gpControl.MaxHeight = isWindow ? 5000 : 500;
                if (isWindow)
                {
                    _gpControl.HorizontalAlignment = HorizontalAlignment.Stretch;
                }
                else
                {
                    _gpControl.HorizontalAlignment = HorizontalAlignment.Center;
                }
            }
        }
        private void DrawGraphicImp()
        {
            // If the user keeps the old input, StartDrawing still ends any sketch in progress
            // before the new one starts.
            SmazatVstupniGrafiku();
            if (CurrentGPTask is GPElevationTask)
            {
                _drawingTool.StartDrawing(InputGraphicType.Polyline);
            }

            if (CurrentGPTask is GPVisibilityTask)
            {
                _drawingTool.StartDrawing(InputGraphicType.Point);
            }
        }

        private void StartGPTaskImp()
        {
            // A task needs a drawn geometry unless it is refreshable, and a busy task is not
            // started again. StartGPTaskCmd's can-execute check mirrors these guards.
            if (_drawingTool?.CurrentGraphic?.Geometry == null && !CurrentGPTask.IsRefreshable)
                return;
            if (CurrentGPTask.IsBusy)
                return;

            MapVisualizer?.ClearTemporaryGraphic();
            // For a refreshable task this may pass a null geometry.
            CurrentGPTask.Start(_drawingTool?.CurrentGraphic?.Geometry);
            // The input graphic is discarded once the task has been handed its geometry.
            _drawingTool?.Clear();
        }

        private void StopGPTaskImp()
        {
            CurrentGPTask?.Stop();
        }

        public void StartDrawGraphicInput()
        {
            if (CurrentGPTask is not null && !CurrentGPTask.IsBusy)
            {
                DrawGraphicImp();
            }
        }

        /// <summary>
        /// Only a change to true selects a task. Before switching, it cancels any sketch and stops
        /// a busy task, so work from one task cannot carry over into the other.
        /// </summary>
        private void OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ShowGPElevation):
                    {
                        if (ShowGPElevation)
                        {
                            _drawingTool?.Cancel();
                            if (CurrentGPTask is not null && CurrentGPTask.IsBusy)
                            {
                                CurrentGPTask.Stop();
                            }

                            CurrentGPTask = ElevationGPTask;
                        }

                        break;
                    }
                case nameof(ShowGPVisibility):
                    {
                        if (ShowGPVisibility)
                        {
                            _drawingTool?.Cancel();
                            if (CurrentGPTask is not null && CurrentGPTask.IsBusy)
                            {
                                CurrentGPTask.Stop();
                            }

                            CurrentGPTask = VisibilityGPTask;
                        }

                        break;
                    }


            }
        }

        /// <summary>
        /// Each command is created once, on first access, through ??=.
        /// </summary>
        public ICommand StartGPTaskCmd =>
            _startGPTaskCmd ??= new RelayCommand(p =>
            {
                StartGPTaskImp();
            },
                o => (_drawingTool?.CurrentGraphic?.Geometry != null || CurrentGPTask.IsRefreshable) &&
                       !CurrentGPTask.IsBusy);

        public ICommand DrawGraphicCmd => _drawGraphicCmd ??= new RelayCommand(p => { DrawGraphicImp(); },
            (o => !_drawingTool.IsDrawing && !CurrentGPTask.IsBusy));


        public ICommand RemoveGraphicCmd => _removeGraphicCmd ??= new RelayCommand(p => { SmazatVstupniGrafiku(); },
            (o => _drawingTool?.HasGraphics() ?? false));

        public ICommand StopGPTaskCmd => _stopGPTaskCmd ??= new RelayCommand(p => { StopGPTaskImp(); },
            (o => CurrentGPTask.IsBusy));

        public ICommand RemoveResultCmd => _removeResultCmd ??= new RelayCommand(p => RemoveResultImpl(),
            (o => CurrentGPTask.IsCompleted));

        /// <summary>
        /// Turning the tool off stops the current task, cancels drawing and clears results and
        /// temporary graphics from the map.
        /// </summary>
        private void PropertiesOnCommonPropertiesUpdated()
        {
            if (Properties?.IsEnabledGPTask != true)
            {
                CurrentGPTask.Stop();
                _drawingTool.Cancel();
                MapVisualizer?.ClearGPResults();
                MapVisualizer?.ClearTemporaryGraphic();
            }
        }

        /// <summary>
        /// A right click while drawing finishes the sketch through Save, which keeps the geometry
        /// as the input graphic. The event is then marked handled.
        /// </summary>
        private void MapMouseUp(MapPoint position, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Right)
            {
                if (_drawingTool.IsDrawing)
                {
                    _drawingTool.Save();
                    e.Handled = true;
                }
            }
        }
    }
}
