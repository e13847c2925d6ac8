/*
 * Draws note graphics and measurement labels on a map overlay and keeps track of which of them are
 * selected. OnImportsSatisfied must run first: it loads the XAML resource dictionary, creates the
 * selection collections and creates the overlay, which almost every other member uses. Selecting a
 * graphic sets both its IsSelected flag and its "isSelected" attribute and adds its geometry to
 * SelectedGeometries, and also to SelectedPolygons when the geometry is a polygon; unselecting
 * undoes the same steps. Measurement labels are graphics of type "measure" that share the "id"
 * attribute of the note they belong to, which is how RemoveMeasures finds them.
 */
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.Commons.EsriUtils.XamlSymbol;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using Telerik.Windows.Controls;
using static WELNEVEL.Commons.Extensions.PropertyChangedExtensions.PropertyChangedExtensions;

namespace WELNEVEL.NoteMapPlugin
{
    public class MapVisualizer : GisCore.ScrutorInterfaces.IPartImportsSatisfiedNotification, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Id given to the overlay when it is created and passed to the map plugin.
        /// </summary>
        private const string NoteMapGraphicsLayerId = "NoteMapGraphicsLayer";

        public GraphicsOverlay? NoteGraphicsOverlay { get; set; }

        public ObservableCollection<Geometry> SelectedGeometries { get; private set; }

        public ObservableCollection<Polygon> SelectedPolygons { get; private set; }

        private IMapPlugin? _mapPlugin;
        private ILogger<MapVisualizer> _logger;
        private IServiceProvider _serviceProvider;

        private ResourceDictionary? _visualizerResourceDictionary;

        public ResourceDictionary? VisualizerResourceDictionary
        {
            get
            {
                return _visualizerResourceDictionary;
            }
        }

        /// <summary>
        /// Reads and writes the overlay's visibility directly, so it throws if the overlay hasn't
        /// been created yet.
        /// </summary>
        public bool LayerIsVisible
        {
            get => NoteGraphicsOverlay.IsVisible;
            set
            {
                NoteGraphicsOverlay.IsVisible = value;
                PropertyChanged.Raise(() => LayerIsVisible);
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

        public MapVisualizer(IServiceProvider serviceProvider, ILogger<MapVisualizer> logger)
        {
            _logger = logger;
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Resolves the map plugin with GetService, so a missing registration leaves it null; the
        /// overlay is still created but is never registered with any map.
        /// </summary>
        public void OnImportsSatisfied()
        {
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();

            // Loads the plugin's own XAML resources through a relative pack URI; the LabelSymbol
            // control template and the three colour-picker templates are looked up from this
            // dictionary.
            ResourceDictionary dbResourceDictionary = new()
            {
                Source = new Uri("/WELNEVEL.NoteMapPlugin;component/Graphics/ResourceDictionary.xaml", UriKind.Relative),
            };

            _visualizerResourceDictionary = new();
            _visualizerResourceDictionary.MergedDictionaries.Add(dbResourceDictionary);

            SelectedPolygons = new ObservableCollection<Polygon>();
            SelectedGeometries = new ObservableCollection<Geometry>();

            CreateNoteGraphicsLayer();
        }

        private void CreateNoteGraphicsLayer()
        {
            NoteGraphicsOverlay = new GraphicsOverlay
            {
                Id = NoteMapGraphicsLayerId,
            };

            this._mapPlugin?.RegisterLayer(this.NoteGraphicsOverlay);
        }

        private void SelectPolygon(Geometry geometry)
        {
            if (geometry is Polygon polygon)
            {
                SelectedPolygons.Add(polygon);
            }
        }

        private void UnSelectPolygon(Geometry geometry)
        {
            if (geometry is Polygon polygon)
            {
                SelectedPolygons.Remove(polygon);
            }
        }

        /// <summary>
        /// Only graphics that belong to this overlay are selected; any other graphic is ignored.
        /// Selecting the same graphic twice adds its geometry to the collections twice.
        /// </summary>
        public void SelectGraphic(Graphic graphic)
        {
            if (!NoteGraphicsOverlay.Graphics.Contains(graphic))
            {
                return;
            }

            // The flag and the attribute are set together so that code reading the attributes sees
            // the same state as the map.
            graphic.IsSelected = true;
            graphic.Attributes["isSelected"] = true;

            if (graphic.Geometry == null)
            {
                return;
            }

            SelectPolygon(graphic.Geometry);
            SelectedGeometries.Add(graphic.Geometry);
        }

        /// <summary>
        /// Unlike SelectGraphic, this doesn't check that the graphic belongs to the overlay. Remove
        /// takes out one occurrence of the geometry.
        /// </summary>
        public void UnSelectGraphic(Graphic? graphic)
        {
            if (graphic == null)
            {
                return;
            }

            graphic.IsSelected = false;
            graphic.Attributes["isSelected"] = false;

            if (graphic.Geometry == null)
            {
                return;
            }

            UnSelectPolygon(graphic.Geometry);
            SelectedGeometries.Remove(graphic.Geometry);
        }

        public void UnSelectAllGraphics()
        {
            // Unselects each selected graphic one at a time so that both flags are reset. The
            // collections and the overlay's selection are then cleared outright, so they end up
            // empty even if they held duplicate entries.
            this.NoteGraphicsOverlay.Graphics.ForEach(graphic =>
            {
                if (graphic.IsSelected)
                {
                    this.UnSelectGraphic(graphic);
                }
            });

            SelectedGeometries.Clear();
            SelectedPolygons.Clear();
            NoteGraphicsOverlay.ClearSelection();
        }

        public void RemoveSelectedGraphics()
        {
            // ToList takes a snapshot so graphics can be removed from the overlay inside the loop.
            // Each selected note is unselected, its measurement labels are removed by its id, and
            // then the note itself is removed.
            this.NoteGraphicsOverlay.Graphics.ToList().ForEach(graphic =>
            {
                if (!graphic.IsSelected)
                {
                    return;
                }

                UnSelectGraphic(graphic);
                this.RemoveMeasures(graphic.Attributes["id"], false);
                NoteGraphicsOverlay.Graphics.Remove(graphic);
            });
        }

        /// <summary>
        /// Equals(object, object) matches only when the "id" attribute equals the given string.
        /// Only the first match is removed, and a measure label with the same id may come before
        /// its note in the collection.
        /// </summary>
        public void RemoveGraphic(string id)
        {
            var graphicToRemove = NoteGraphicsOverlay.Graphics
                .FirstOrDefault(g => g.Attributes.ContainsKey("id") && Equals(g.Attributes["id"], id));

            if (graphicToRemove != null)
            {
                NoteGraphicsOverlay.Graphics.Remove(graphicToRemove);
            }
        }

        public void UnSelectGraphic(string id)
        {
            var graphicToRemove = NoteGraphicsOverlay.Graphics
                .FirstOrDefault(g => g.Attributes.ContainsKey("id") && Equals(g.Attributes["id"], id));

            if (graphicToRemove != null)
            {
                this.UnSelectGraphic(graphicToRemove);
            }
        }

        /// <summary>
        /// Unselects first so that the selection collections are empty before the graphics are
        /// cleared.
        /// </summary>
        public void RemoveAllGraphics()
        {
            this.UnSelectAllGraphics();
            NoteGraphicsOverlay.Graphics.Clear();
        }

        /// <summary>
        /// Counts the graphics whose IsSelected flag is set; it doesn't use SelectedGeometries,
        /// which can hold duplicates.
        /// </summary>
        public int SelectGraphicCount()
        {
            int count = 0;

            this.NoteGraphicsOverlay.Graphics.ForEach(graphic =>
            {
                if (graphic.IsSelected)
                {
                    count++;
                }
            });

            return count;
        }

        public List<Graphic> GetAllSelectedGraphics()
        {
            return NoteGraphicsOverlay
                .Graphics
                .Where(graphic => graphic.IsSelected)
                .ToList();
        }

        /// <summary>
        /// Renders the LabelSymbol template to an image and places it at mapPoint. An offset of
        /// zero gives no shift. Otherwise X shifts by the text length and Y by ten times the
        /// offset: for text "12.5 m" with offset 2, OffsetX is 6 and OffsetY is 20. ZIndex 9 places
        /// the label above graphics with a lower ZIndex.
        /// </summary>
        public void LabelGraphic(MapPoint mapPoint, string text, double angle, string id, int offset)
        {
            var imageData = XamlToBitmapConverter.GetImageData((ControlTemplate)_visualizerResourceDictionary["LabelSymbol"], true);

            PictureMarkerSymbol pictureMarkerSymbol = new(new RuntimeImage(imageData))
            {
                OffsetX = offset == 0 ? 0 : text.Length,
                OffsetY = offset * (10),
            };

            Graphic graphic = new(mapPoint, pictureMarkerSymbol);
            // The attributes are what RemoveAllMeasures and RemoveMeasures use later to find the
            // label: "type" marks it as a measure and "id" ties it to its note.
            graphic.Attributes["distance"] = text;
            graphic.Attributes["angle"] = angle;
            graphic.Attributes["id"] = id;
            graphic.Attributes["type"] = "measure";
            graphic.ZIndex = 9;

            NoteGraphicsOverlay.Graphics.Add(graphic);
        }

        public void RemoveAllMeasures()
        {
            this.NoteGraphicsOverlay.Graphics.ToList().ForEach(graphic =>
            {
                if ((string)graphic.Attributes["type"] == "measure")
                {
                    NoteGraphicsOverlay.Graphics.Remove(graphic);
                }
            });
        }

        /// <summary>
        /// Ids are compared as text, so an id stored as the number 5 matches the string "5". When
        /// isEditGeometry is true, the first graphic still carrying that id (now that its labels
        /// are gone) is marked as not measured.
        /// </summary>
        public void RemoveMeasures(object id, bool isEditGeometry)
        {
            this.NoteGraphicsOverlay.Graphics.ToList().ForEach(graphic =>
            {
                if ((string)graphic.Attributes["type"] == "measure"
                && graphic.Attributes["id"].ToString() == id.ToString())
                {
                    NoteGraphicsOverlay.Graphics.Remove(graphic);
                }
            });

            if (isEditGeometry)
            {
                var graphic = NoteGraphicsOverlay.Graphics.FirstOrDefault(graphic => graphic.Attributes["id"].ToString() == id.ToString());

                if (graphic != null)
                {
                    graphic.Attributes["isMeasured"] = false;
                }
            }

        }

        /// <summary>
        /// Swaps in the content template for the picker type from the plugin's resources; any other
        /// type leaves the picker unchanged.
        /// </summary>
        public void SetTemplateColorPicker(Model.ColorPickerType colorPicker, RadColorPicker radColorPicker)
        {
            switch (colorPicker)
            {
                case Model.ColorPickerType.Fill:
                    radColorPicker.ContentTemplate = (DataTemplate)_visualizerResourceDictionary["FillColorPickerTemplate"];
                    break;
                case Model.ColorPickerType.Stroke:
                    radColorPicker.ContentTemplate = (DataTemplate)_visualizerResourceDictionary["StrokeColorPickerTemplate"];
                    break;
                case Model.ColorPickerType.Text:
                    radColorPicker.ContentTemplate = (DataTemplate)_visualizerResourceDictionary["TextColorPickerTemplate"];
                    break;
                default: break;
            }
        }
    }
}
