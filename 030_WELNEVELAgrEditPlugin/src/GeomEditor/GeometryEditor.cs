/*
 * Drives an ArcGIS Runtime GeometryEditor from a toolbar. GeometryEditorControl registers the
 * toolbar as a tool that starts collapsed. Initialize must run first: GeometryEditorUtils finds
 * that toolbar through the control manager and becomes its DataContext so the commands bind. Start
 * shows the toolbar and begins drawing a new shape or reshaping an existing geometry. Done or
 * Discard hides the toolbar, stops the editor and raises GeometryEditingCompleted with the result
 * or with null.
 */
using System.Windows;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.WindowComponents;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Editing;
using System.Windows.Input;

namespace WELNEVEL.AgrEditPlugin.GeomEditor
{
    /// <summary>
    /// Receives the finished geometry, or null when editing was discarded.
    /// </summary>
    public delegate void GeometryEditingCompletedHandler(Geometry geometry);

    public class GeometryEditorControl : MenuControl
    {
        public override FrameworkElement GetRegistrationControl()
        {
            var control = new GeometryEditorControlXaml();
            // Hidden until a Start call makes it visible.
            control.Visibility = Visibility.Collapsed;

            return control;
        }

        public override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration()
            {
                Index = 0,
                MenuType = MenuControlType.Tool
            };
        }
    }

    public class GeometryEditorUtils
    {
        private GraphicsOverlay _graphicsOverlay;
        private GeometryEditor _geometryEditor;
        private ICommand _doneCmd;
        private ICommand _discardCmd;
        private ICommand _undoCmd;
        private ICommand _redo;
        private ICommand _delete;
        private GeometryEditorControlXaml _control;
        private IMapPlugin _mapPlugin;

        public event GeometryEditingCompletedHandler GeometryEditingCompleted;

        /// <summary>
        /// Every Start call and command dereferences _control, _mapPlugin or _geometryEditor, so
        /// this must be called before any of them.
        /// </summary>
        public void Initialize(IMapPlugin mapPlugin, IControlManager controlManager)
        {
            _mapPlugin = mapPlugin;

            _graphicsOverlay = new GraphicsOverlay();
            mapPlugin.MapView.GraphicsOverlays.Add(_graphicsOverlay);
            
            _geometryEditor = new GeometryEditor();

            _control = controlManager.GetMenuControl(typeof(GeometryEditorControl)).Control as GeometryEditorControlXaml;
            // Binding the toolbar to this object lets its buttons reach DoneCmd, UndoCmd and the
            // other commands.
            _control.DataContext = this;
        }

        /// <summary>
        /// Each command is created on first access and then cached, so bindings keep one instance.
        /// </summary>
        public ICommand DoneCmd => _doneCmd ?? (_doneCmd = new RelayCommand(o =>
                                       {
                                           _control.Visibility = Visibility.Collapsed;
                                           // The toolbar is hidden first; Stop then returns the
                                           // geometry as edited and hands it to listeners.
                                           Geometry geometry = _geometryEditor.Stop();
                                           GeometryEditingCompleted?.Invoke(geometry);
                                       }));

        public ICommand DiscardCmd => _discardCmd ?? (_discardCmd = new RelayCommand(o =>
                                          {
                                              _control.Visibility = Visibility.Collapsed;
                                              // The result of Stop is dropped, and null tells
                                              // listeners the edit was discarded rather than
                                              // finished.
                                              _geometryEditor.Stop();
                                              GeometryEditingCompleted?.Invoke(null);
                                          }));

        public ICommand UndoCmd => _undoCmd ?? (_undoCmd = new RelayCommand(
                                       o =>
                                       {
                                           _geometryEditor.Undo();
                                       },
                                       o => _geometryEditor.CanUndo));
        public ICommand RedoCmd => _redo ?? (_redo = new RelayCommand(
                                       o =>
                                       {
                                           _geometryEditor.Redo();
                                       },
                                       o => _geometryEditor.CanRedo));
        public ICommand DeleteCmd => _delete ?? (_delete = new RelayCommand(
                                         o =>
                                         {
                                             _geometryEditor.DeleteSelectedElement();
                                         }));

        public void Start(GeometryType geometryType)
        {
            _control.Visibility = Visibility.Visible;
            
            // If a session is already running, the toolbar is still shown but geometryType is
            // ignored and that session continues.
            if (!_geometryEditor.IsStarted)
            {
                _geometryEditor.Start(geometryType);
                _mapPlugin.SetActiveGeometryEditor(_geometryEditor);
            }
        }

        /// <summary>
        /// Reshapes an existing geometry instead of drawing a new one, with the same
        /// already-started guard.
        /// </summary>
        public void Start(Geometry geometry)
        {
            _control.Visibility = Visibility.Visible;

            if (!_geometryEditor.IsStarted)
            {
                _geometryEditor.Start(geometry);
                _mapPlugin.SetActiveGeometryEditor(_geometryEditor);
            }
        }
    }

}
