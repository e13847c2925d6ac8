/*
 * Owns the graphics overlays the plugin draws on: one for each analysis type, kept in a dictionary
 * keyed by TaskType, plus a temporary overlay for lines being drawn and a helper overlay.
 * OnImportsSatisfied resolves the map plugin, then creates the four overlays and registers them
 * with it. Every other method dereferences the overlays, so OnImportsSatisfied must run first. GP
 * tasks call PrepareGPResults when a job starts and ShowGPResults when it ends, and both of these
 * also empty the temporary overlay.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.GPPlugin
{
    public class MapVisualizer : INotifyPropertyChanged, IPartImportsSatisfiedNotification
    {
        #region Constants

        /// <summary>
        /// Ids given to the overlays when they are created and registered with the map plugin.
        /// </summary>
        private const string GPElevationGraphicLayerId = "GPElevationGraphicLayerId";
        private const string GPVisibilityGraphicLayerId = "GPVisibilityGraphicLayerId";
        private const string GPTempGraphicLayerId = "GPTempGraphicLayerId";
        private const string GPHelperGraphicLayerId = "GPHelperGraphicLayerId";

        #endregion

        #region Enums
        public enum TaskType
        {
            Visibility,
            Elevation
        }
        #endregion

        #region Private fields

        private IServiceProvider _serviceProvider;
        private IMapPlugin _mapPlugin;
        /// <summary>
        /// CreateLayers adds an overlay for each TaskType value, so the indexers below find every
        /// key once the layers exist.
        /// </summary>
        private Dictionary<TaskType, GraphicsOverlay> _graphicOverlays;
        private GraphicsOverlay _tempOverlay;
        private GraphicsOverlay _helperOverlay;
        private ILogger<MapVisualizer> _logger;    

        #endregion

        #region Public Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructor

        public MapVisualizer(IServiceProvider serviceProvider, ILogger<MapVisualizer> logger
            )
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
        }

        #endregion
        public void OnImportsSatisfied()
        {
            // When no IMapPlugin is registered, GetService returns null; the overlays are still
            // created but are never registered with a map.
            _mapPlugin = _serviceProvider?.GetService<IMapPlugin>();
            CreateLayers();
        }

        public void Initialize()
        {
        }

        #region Private functions

        /// <summary>
        /// Overlays are registered in the order visibility, elevation, temporary, helper.
        /// </summary>
        private void CreateLayers()
        {
            _graphicOverlays = new Dictionary<TaskType, GraphicsOverlay>();
            GraphicsOverlay visibilityOverlay = new GraphicsOverlay()
            {
                Id = GPVisibilityGraphicLayerId
            };
            _mapPlugin?.RegisterLayer(visibilityOverlay);
            _graphicOverlays.Add(TaskType.Visibility, visibilityOverlay);

            GraphicsOverlay elevationOverlay = new GraphicsOverlay()
            {
                Id = GPElevationGraphicLayerId
            };
            _mapPlugin?.RegisterLayer(elevationOverlay);
            _graphicOverlays.Add(TaskType.Elevation, elevationOverlay);

            // Temp layers for creating lines and area
            _tempOverlay = new GraphicsOverlay()
            {
                Id = GPTempGraphicLayerId
            };
            _mapPlugin?.RegisterLayer(_tempOverlay);

            _helperOverlay = new GraphicsOverlay()
            {
                Id = GPHelperGraphicLayerId
            };
            _mapPlugin?.RegisterLayer(_helperOverlay);
        }

        public void AddTemporaryGraphic(Graphic graphic)
        {
            _tempOverlay.Graphics.Add(graphic);
        }

        public void ClearTemporaryGraphic()
        {
            _tempOverlay.Graphics.Clear();
        }

        /// <summary>
        /// Clears the temporary overlay and the task's overlay before showing the single graphic;
        /// GPElevationTask passes its input polyline here.
        /// </summary>
        public void PrepareGPResults(Graphic graphic, TaskType taskType)
        {
            _tempOverlay.Graphics.Clear();
            _graphicOverlays[taskType].Graphics.Clear();
            _graphicOverlays[taskType].Graphics.Add(graphic);
        }

        /// <summary>
        /// A null graphic is skipped without error.
        /// </summary>
        public void AddGPResults(Graphic graphic, TaskType taskType)
        {
            if (graphic != null)
                _graphicOverlays[taskType].Graphics.Add(graphic);
        }

        /// <summary>
        /// A null list leaves both overlays empty; graphics without geometry are filtered out
        /// before AddGPResults, such as the min and max markers of an empty profile.
        /// </summary>
        public void ShowGPResults(List<Graphic> graphics, TaskType taskType)
        {
            _tempOverlay.Graphics.Clear();
            _graphicOverlays[taskType].Graphics.Clear();
            if (graphics == null) 
                return;

            foreach (var graph in graphics)
            {
                if (graph?.Geometry != null)
                    AddGPResults(graph, taskType);
            }
        }

        /// <summary>
        /// Only the given task's overlay is emptied; the temporary and helper overlays keep their
        /// graphics.
        /// </summary>
        public void ClearGPResults(TaskType taskType)
        {
            _graphicOverlays[taskType].Graphics.Clear();
        }

        /// <summary>
        /// Empties every task overlay but leaves the temporary and helper overlays untouched.
        /// </summary>
        public void ClearGPResults()
        {
            foreach (var graphics in _graphicOverlays.Values)
            {
                graphics.Graphics.Clear();
            }
        }

        public void ClearLineHelper()
        {
            _helperOverlay.Graphics.Clear();
        }

        /// <summary>
        /// The helper overlay is separate from the temporary one, so PrepareGPResults and
        /// ShowGPResults never remove helper graphics.
        /// </summary>
        public void AddLineHelper(Graphic graphic)
        {
            _helperOverlay.Graphics.Add(graphic);
        }

        #endregion

    }
}
