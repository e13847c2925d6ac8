/*
 * Keeps the plugin's drawn graphics and their text labels in two ArcGIS graphics overlays. The
 * main overlay holds drawings whose changes are reported outward, and the help overlay holds
 * temporary measuring aids. Graphics are linked only through their attribute dictionaries: uuid
 * identifies a graphic, parentGraphicId and type tie a label to the graphic it annotates, and
 * state tracks a drawing's life cycle. Creating or replacing a drawing sets its state, and
 * removing one only marks it "removed" and hides it. MakeGrafikaList turns those states into
 * records for new drawings and deletions. OnImportsSatisfied must run before any other member,
 * since it creates both overlays.
 */
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.OSOSPlugin.Model;
using WELNEVEL.OSOSPlugin.Utils;
using WELNEVEL.EsriUtils.WKTUtils;

namespace WELNEVEL.OSOSPlugin
{
    public class MapVisualizer : IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Main overlay with the drawings that MakeGrafikaList reports, plus their labels; it is
        /// null until OnImportsSatisfied has run.
        /// </summary>
        public GraphicsOverlay SosGraphicsOverlay => _sosGraphicsOverlay;
        /// <summary>
        /// Help overlay with the measuring marker, the rubber-band line and help labels; nothing in
        /// it is ever reported.
        /// </summary>
        public GraphicsOverlay SosHelpGraphicsLayer => _sosHelpGraphicsOverlay;
        private IMapPlugin? _mapPlugin;
        private System.Windows.ResourceDictionary _resourceDictionary;
        private GraphicsOverlay _sosGraphicsOverlay;
        private GraphicsOverlay _sosHelpGraphicsOverlay;
        /// <summary>
        /// Start point of the current help measurement; CreateOrUpdateHelpMeasureLine draws nothing
        /// while it is null.
        /// </summary>
        private MapPoint? _startHelpMeasurePosition;
        /// <summary>
        /// The single rubber-band line graphic, reused on every pointer move until ClearHelpMeasure
        /// resets it.
        /// </summary>
        private Graphic? _helpMeasureLine;
        private readonly ILogger<MapVisualizer> _logger;
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// Only stores its dependencies; the map plugin and the overlays are set up later, in
        /// OnImportsSatisfied.
        /// </summary>
        public MapVisualizer(IServiceProvider serviceProvider, ILogger<MapVisualizer> logger)
        {
            _logger = logger;
            _serviceProvider = serviceProvider;
        }

        public void OnImportsSatisfied()
        {
            // The plugin is optional. If it is not resolved, both overlays are still created, so
            // the other members keep working, but the overlays are never registered on a map.
            _mapPlugin = _serviceProvider?.GetService<IMapPlugin>();
            _resourceDictionary = new System.Windows.ResourceDictionary() { Source = new Uri("/WELNEVEL.OSOSPlugin;component/Graphics/ResourceDictionary.xaml", UriKind.Relative) };
            CreateLayer();
        }

        private void CreateLayer()
        {
            _sosGraphicsOverlay = new GraphicsOverlay()
            {
                Id = "SOSGraphicsLayer",
            };
            _mapPlugin?.RegisterLayer(_sosGraphicsOverlay);

            _sosHelpGraphicsOverlay = new GraphicsOverlay()
            {
                Id = "SOSHelpGraphicsLayer",
            };
            _mapPlugin?.RegisterLayer(_sosHelpGraphicsOverlay);
        }


        /// <summary>
        /// Removes only "polygonLabel" children of the parent, leaving its "measure" labels in
        /// place.
        /// </summary>
        public void RemoveTextLabel(Guid parentId)
        {
            string[] array = new string[] { "polygonLabel" };
            foreach (var graphic in GetGraphicChildren(parentId, _sosGraphicsOverlay, array))
            {
                _sosGraphicsOverlay.Graphics.Remove(graphic);
            }
        }

        public void RemoveAllLabels(Guid parentId)
        {
            var graphicTypes = new string[] { "polygonLabel", "measure" };
            foreach (var graphic in GetGraphicChildren(parentId, _sosGraphicsOverlay, graphicTypes))
            {
                _sosGraphicsOverlay.Graphics.Remove(graphic);
            }
        }

        /// <summary>
        /// Inserts newGraphic under newId, replacing any graphic already in the main overlay with
        /// that uuid. A non-empty description on the old graphic carries over. The lookup casts
        /// every graphic's uuid, so each graphic in the main overlay must hold a Guid uuid.
        /// newGraphic must not already have these attribute keys, because Dictionary Add rejects a
        /// duplicate key.
        /// </summary>
        public void AddOrReplaceGraphic(Graphic newGraphic, Guid newId, string type)
        {
            var oldGraphic = SosGraphicsOverlay.Graphics.FirstOrDefault(g => (Guid)g.Attributes["uuid"] == newId);
            var description = string.Empty;
            if (oldGraphic != null)
            {
                if (oldGraphic.Attributes.TryGetValue("description", out var descriptionAttribute) && descriptionAttribute != null)
                {
                    var descriptionStr = descriptionAttribute as string;
                    if (!string.IsNullOrEmpty(descriptionStr))
                    {
                        description = descriptionStr;
                    }
                }

                // State is reset to "new" even when replacing a graphic, so MakeGrafikaList
                // reports the replacement again.
                newGraphic.Attributes.Add("uuid", newId);
                newGraphic.Attributes.Add("parentGraphicId", Guid.Empty);
                newGraphic.Attributes.Add("state", "new");
                newGraphic.Attributes.Add("type", type);
                newGraphic.Attributes.Add("description", description);
                _sosGraphicsOverlay.Graphics.Remove(oldGraphic);
                _sosGraphicsOverlay.Graphics.Add(newGraphic);
            }
            else
            {
                newGraphic.Attributes.Add("uuid", newId);
                newGraphic.Attributes.Add("parentGraphicId", Guid.Empty);
                newGraphic.Attributes.Add("state", "new");
                newGraphic.Attributes.Add("type", type);
                newGraphic.Attributes.Add("description", string.Empty);
                _sosGraphicsOverlay.Graphics.Add(newGraphic);
            }
        }

        /// <summary>
        /// Returns null only when no graphic with this id exists and no symbol is given. An
        /// existing graphic keeps its symbol and type. Its description is overwritten, and becomes
        /// empty if the argument is omitted.
        /// </summary>
        public Graphic? CreateOrUpdateGraphic(Guid id, Geometry geometry, Symbol symbol, string state, string description = "")
        {
            var graphic = SosGraphicsOverlay.Graphics.FirstOrDefault(g => (Guid)g.Attributes["uuid"] == id);
            if (graphic == null)
            {
                if (symbol == null)
                {
                    return null;
                }

                graphic = new Graphic()
                {
                    Geometry = geometry,
                    Symbol = symbol,
                };
                graphic.Attributes.Add("parentGraphicId", Guid.Empty);
                graphic.Attributes.Add("uuid", id);
                graphic.Attributes.Add("state", state);
                graphic.Attributes.Add("description", description);
                _sosGraphicsOverlay.Graphics.Add(graphic);
            }
            else
            {
                graphic.Geometry = geometry;
                graphic.Attributes["parentGraphicId"] = Guid.Empty;
                graphic.Attributes["state"] = state;
                graphic.Attributes["description"] = description;
            }

            return graphic;
        }

        /// <summary>
        /// Drops everything from the main overlay, including graphics marked "removed", so no
        /// delete records will be produced for them.
        /// </summary>
        public void Clear()
        {
            SosGraphicsOverlay.Graphics.Clear();
        }

        public void RemoveSelectedGraphics()
        {
            // ToList is needed because the loop removes label graphics from the overlay that owns
            // SelectedGraphics.
            SosGraphicsOverlay.SelectedGraphics.ToList().ForEach(graphic =>
            {
                // As in RemoveAllGraphic, the graphic is only marked "removed" and hidden, so that
                // MakeGrafikaList sends a delete record for it.
                graphic.Attributes["state"] = "removed";
                graphic.Symbol = null;
                if (TryGetGraphicId(graphic, out var graphicId))
                {
                    RemoveAllLabels(graphicId);
                }
            });
        }

        public List<Graphic> GetAllSelectedGraphics()
        {
            return _sosGraphicsOverlay.Graphics.Where(graphic => graphic.IsSelected).ToList();
        }

        /// <summary>
        /// Matches by reference: the cast to object makes == compare the stored DrawingObject
        /// instance itself, not an equal copy. Unlike RemoveSelectedGraphics, this leaves the
        /// graphic's labels in place.
        /// </summary>
        public void RemoveGraphic(DrawingObject drawingObject)
        {
            var graphic = SosGraphicsOverlay.Graphics.FirstOrDefault(g => g.Attributes["drawingObject"] == (object)drawingObject);
            if (graphic != null)
            {
                graphic.Attributes["state"] = "removed";
                graphic.Symbol = null;
            }
        }

        /// <summary>
        /// First pass: labels made by LabelGraphic carry no state, so they are deleted outright
        /// instead of being reported.
        /// </summary>
        public void RemoveAllGraphic()
        {
            SosGraphicsOverlay.Graphics.Where(graphic => !graphic.Attributes.ContainsKey("state")).ToList().ForEach(graphic =>
            {
                _sosGraphicsOverlay.Graphics.Remove(graphic);
            });
            // Second pass: every remaining graphic is marked and hidden, so MakeGrafikaList emits
            // a delete record for it. A snapshot is needed because RemoveAllLabels edits the
            // collection.
            SosGraphicsOverlay.Graphics.ToList().ForEach(graphic =>
            {
                graphic.Attributes["state"] = "removed";
                graphic.Symbol = null;
                if (TryGetGraphicId(graphic, out var graphicId))
                {
                    RemoveAllLabels(graphicId);
                }
            });
        }

        /// <summary>
        /// Returns the "distance" attribute of the first polygonLabel child, not the label's
        /// displayed text; returns null when the parent has no such label.
        /// </summary>
        public string? GetTextFromLabel(Guid parentId)
        {
            string[] types = new string[] { "polygonLabel" };
            Graphic? graphics = GetGraphicChildren(parentId, _sosGraphicsOverlay, types).FirstOrDefault();
            return graphics?.Attributes?["distance"]?.ToString();
        }

        /// <summary>
        /// Builds the outgoing list in two passes and updates state as it goes, so each change is
        /// reported once. For example, a graphic added with state "new" yields a full record on the
        /// first call and is set to "nis". On a second call it yields nothing. After RemoveGraphic,
        /// the next call yields a delete record and drops the graphic from the overlay.
        /// </summary>
        public List<GrafickyPrvekT> MakeGrafikaList()
        {
            var geometryToWkt = new GeometryToWkt();
            var result = new List<GrafickyPrvekT>();
            // Graphics without a state (labels), already reported ("nis") or pending deletion are
            // skipped here.
            foreach (var graphic in SosGraphicsOverlay.Graphics.Where(graphic => graphic.Attributes.ContainsKey("state") && graphic.Attributes["state"].ToString() != "nis" && graphic.Attributes["state"].ToString() != "removed"))
            {
                if (graphic != null)
                {
                    TextWriter textWriter = new StringWriter();
                    // Writes the geometry as WKT tagged text into the StringWriter, which becomes
                    // the record's wkt.
                    geometryToWkt.AppendGeometryTaggedText(graphic.Geometry, 0, textWriter);
                    var tagWkt = textWriter.ToString();

                    GrafickyPrvekT grafDoc = new GrafickyPrvekT();
                    grafDoc.idGr = graphic.Attributes["uuid"].ToString();
                    grafDoc.time = DateTime.Now;
                    if (graphic.Attributes.ContainsKey("description"))
                    {
                        grafDoc.poznamka = graphic.Attributes["description"].ToString();
                    }
                    var drawingObject = graphic.Attributes["drawingObject"] as DrawingObject;
                    // The type comes from the stored DrawingObject. It is null when that attribute
                    // holds no DrawingObject, and "JIP-line" is sent as "JIP".
                    grafDoc.typ = drawingObject?.Type;
                    if (grafDoc.typ == "JIP-line")
                    {
                        grafDoc.typ = "JIP";
                    }

                    grafDoc.graphic = new List<GraphicT>() { new GraphicT { symbolId = new SymbolIdT { id = string.Empty }, geometry = new GeometryT { wkt = tagWkt, srid = 5514 } } }.ToArray();
                    result.Add(grafDoc);
                    // Changing this attribute, not the collection, is allowed during the
                    // enumeration, and it keeps the graphic out of the next call's first pass.
                    graphic.Attributes["state"] = "nis";
                }
            }
            // ToList is required because each graphic is removed from the overlay inside the loop.
            foreach (var graphic in SosGraphicsOverlay.Graphics.Where(graphic => graphic.Attributes.ContainsKey("state") && graphic.Attributes["state"].ToString() == "removed").ToList())
            {
                GrafickyPrvekT grafDoc = new GrafickyPrvekT();
                grafDoc.idGr = graphic.Attributes["uuid"].ToString();
                grafDoc.time = DateTime.Now;
                // A delete record carries only the id, time and type, with the deletion flag and
                // its Specified companion both set.
                grafDoc.smazat = true;
                grafDoc.smazatSpecified = true;
                var drawingObject = graphic.Attributes["drawingObject"] as DrawingObject;
                grafDoc.typ = drawingObject?.Type;
                result.Add(grafDoc);
                SosGraphicsOverlay.Graphics.Remove(graphic);
            }
            return result;
        }

        /// <summary>
        /// Adds a label to the main overlay as a child of parentId, with type defaulting to
        /// "measure". It gets its own uuid, so the uuid lookups elsewhere work, but no state, so
        /// MakeGrafikaList ignores it.
        /// </summary>
        public void LabelGraphic(MapPoint mapPoint, string text, double angle, Guid parentId, int offset = 0, string? type = null, int? size = null)
        {
            var textSymbol = new TextSymbol(text, System.Drawing.Color.Black, size ?? 10, Esri.ArcGISRuntime.Symbology.HorizontalAlignment.Center, Esri.ArcGISRuntime.Symbology.VerticalAlignment.Baseline);
            // Offsets scale with offset: with offset 2 and text "12.5 m" (6 characters), OffsetX
            // is 6 and OffsetY is 20. With offset 0 both are 0.
            textSymbol.OffsetX = offset != 0 ? text.Length : 0;
            textSymbol.OffsetY = offset * 10;
            textSymbol.Angle = angle;
            textSymbol.BackgroundColor = System.Drawing.Color.WhiteSmoke;

            var graphic = new Graphic(mapPoint, textSymbol);
            // Maximum z-index keeps the label drawn above the graphic it annotates.
            graphic.ZIndex = int.MaxValue;
            graphic.Attributes["uuid"] = Guid.NewGuid();
            graphic.Attributes["parentGraphicId"] = parentId;
            graphic.Attributes["type"] = type ?? "measure";
            _sosGraphicsOverlay.Graphics.Add(graphic);
        }

        /// <summary>
        /// Reuses the first help-overlay label with this parent and type, or creates one. On reuse
        /// only the position, text and angle change; offset, size and background stay as first
        /// created.
        /// </summary>
        public void UpdateLabelHelpGraphic(MapPoint mapPoint, string text, double angle, Guid measuredGraphicId, int offset, string? type = null, int? size = null)
        {
            string[] types = type != null ? new string[] { type } : new string[] { "measure" };
            var existedGraphic = GetGraphicChildren(measuredGraphicId, _sosHelpGraphicsOverlay, types);

            Graphic? graphicLabel = null;
            if (existedGraphic.Any())
            {
                graphicLabel = existedGraphic.First();
            }

            if (graphicLabel == null)
            {
                var textSymbol = new TextSymbol(text, System.Drawing.Color.Black, size ?? 10, Esri.ArcGISRuntime.Symbology.HorizontalAlignment.Center, Esri.ArcGISRuntime.Symbology.VerticalAlignment.Baseline);
                textSymbol.OffsetX = offset != 0 ? text.Length : 0;
                textSymbol.OffsetY = offset * 10;
                textSymbol.Angle = angle;
                textSymbol.BackgroundColor = System.Drawing.Color.WhiteSmoke;
                graphicLabel = new Graphic(mapPoint, textSymbol);
                _sosHelpGraphicsOverlay.Graphics.Add(graphicLabel);
            }
            else
            {
                graphicLabel.Geometry = mapPoint;
                if (graphicLabel.Symbol is TextSymbol textSymbol)
                {
                    textSymbol.Text = text;
                    textSymbol.Angle = angle;
                }
            }

            // Set in both branches, since GetGraphicChildren finds a label only by these two
            // attributes; without them the next call would add a duplicate.
            graphicLabel.Attributes["parentGraphicId"] = measuredGraphicId;
            graphicLabel.Attributes["type"] = type ?? "measure";
        }

        /// <summary>
        /// Always adds a new help label, even if one with the same parent and type exists. It has
        /// no uuid, and the parent defaults to Guid.Empty.
        /// </summary>
        public void CreateLabelHelpGraphic(MapPoint mapPoint, string text, double angle = 0, Guid measuredGraphicId = default, int offset = 0, string? type = null, int? size = null)
        {
            var textSymbol = new TextSymbol(text, System.Drawing.Color.Black, size ?? 10, Esri.ArcGISRuntime.Symbology.HorizontalAlignment.Center, Esri.ArcGISRuntime.Symbology.VerticalAlignment.Baseline);
            textSymbol.OffsetX = offset != 0 ? text.Length : 0;
            textSymbol.OffsetY = offset * 10;
            textSymbol.Angle = angle;
            textSymbol.BackgroundColor = System.Drawing.Color.WhiteSmoke;

            var graphic = new Graphic(mapPoint, textSymbol);
            graphic.ZIndex = int.MaxValue;
            graphic.Attributes["parentGraphicId"] = measuredGraphicId;
            graphic.Attributes["type"] = type ?? "measure";
            _sosHelpGraphicsOverlay.Graphics.Add(graphic);
        }

        /// <summary>
        /// Removes "measure" labels of every parent in the main overlay; the snapshot lets the loop
        /// remove items safely.
        /// </summary>
        public void RemoveAllMeasures()
        {
            _sosGraphicsOverlay.Graphics.ToList().ForEach(graphic =>
            {
                if (graphic?.Attributes?.TryGetValue("type", out var type) == true && type is string typeStr && typeStr == "measure")
                {
                    _sosGraphicsOverlay.Graphics.Remove(graphic);
                }
            });
        }

        public void RemoveMeasures(Guid parentId)
        {
            string[] types = new string[] { "measure" };
            foreach (var graphic in GetGraphicChildren(parentId, _sosGraphicsOverlay, types))
            {
                _sosGraphicsOverlay.Graphics.Remove(graphic);
            }
        }

        /// <summary>
        /// Returns true if the graphic has at least one "measure" child in the main overlay. A
        /// graphic without a uuid counts as unmeasured.
        /// </summary>
        public bool IsGraphicMeasured(Graphic graphic)
        {
            string[] types = new string[] { "measure" };
            if (!TryGetGraphicId(graphic, out var id))
            {
                return false;
            }

            var graphics = GetGraphicChildren(id, _sosGraphicsOverlay, types);
            return graphics.Any();
        }

        public bool TryGetGraphicId(Graphic? graphic, out Guid graphicId)
        {
            graphicId = Guid.Empty;
            if (graphic == null)
            {
                return false;
            }

            if (!graphic.Attributes.TryGetValue("uuid", out object? obj) || obj == null)
            {
                return false;
            }

            // The cast requires the uuid attribute to hold a Guid.
            graphicId = (Guid)obj;
            return true;
        }
        /// <summary>
        /// Starts a help measurement. A later call moves the start used by the line, but markers
        /// from earlier calls stay until ClearHelpMeasure.
        /// </summary>
        public void CreateMeasurePoint(MapPoint position)
        {
            _startHelpMeasurePosition = position;
            _sosHelpGraphicsOverlay.Graphics.Add(new Graphic
            {
                Geometry = position,
                Symbol = new SimpleMarkerSymbol
                {
                    Size = 5,
                    Color = Color.Black
                }
            });
        }

        /// <summary>
        /// Clears the whole help overlay, including help labels. Resetting the line field matters:
        /// otherwise the next update would change a graphic no longer on the map.
        /// </summary>
        public void ClearHelpMeasure()
        {
            _sosHelpGraphicsOverlay.Graphics.Clear();
            _startHelpMeasurePosition = null;
            _helpMeasureLine = null;
        }

        /// <summary>
        /// Redraws the two-point line from the start point to position, creating its graphic on
        /// first use. Returns null when no measurement has been started.
        /// </summary>
        public Graphic? CreateOrUpdateHelpMeasureLine(MapPoint position)
        {
            if (_startHelpMeasurePosition != null)
            {
                var polyline = new Polyline(new List<MapPoint>
                {
                    _startHelpMeasurePosition,
                    position
                });
                if (_helpMeasureLine == null)
                {
                    var symbol = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Black, 3);
                    _helpMeasureLine = new Graphic(polyline, symbol);
                    _sosHelpGraphicsOverlay.Graphics.Add(_helpMeasureLine);
                }
                _helpMeasureLine.Geometry = polyline;
                return _helpMeasureLine;
            }
            return null;
        }

        /// <summary>
        /// Collects graphics in the given overlay whose type is in graphicTypes (any type when it
        /// is null) and whose parentGraphicId equals parentId. Graphics without a type are skipped.
        /// The result is a separate list, so callers may remove its items from the overlay while
        /// looping.
        /// </summary>
        private List<Graphic> GetGraphicChildren(Guid parentId, GraphicsOverlay overlay, string[] graphicTypes)
        {
            var result = new List<Graphic>();
            foreach (var graphic in overlay.Graphics.ToList())
            {
                if (graphic.Attributes.TryGetValue("type", out var type) && type != null)
                {
                    var graphicType = (string)type;
                    if ((graphicTypes == null || graphicTypes.Contains(graphicType)) && graphic.Attributes.TryGetValue("parentGraphicId", out var id) && id != null && (Guid)id == parentId)
                    {
                        result.Add(graphic);
                    }
                }
            }
            return result;
        }
    }
}
