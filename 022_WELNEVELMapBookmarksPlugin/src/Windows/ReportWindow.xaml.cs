/*
 * Builds an HTML-tagged report for a bookmark or a context and exposes it through the bound Text
 * property. Each CreateReportFor overload appends lines to one StringBuilder through Add and
 * AddNl, then copies the buffer into Text. A context report lists its stored layer settings
 * section by section: basemap layers, reference layers, operational layers and the map view's
 * graphics overlays. Each stored LayerProperties entry is matched by id and indented by group
 * depth. Names for direction, info and spatial uuids come from the injected IDirectionInfo and
 * ISpatial.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.MapBookmarksPlugin.Model;
using Telerik.Windows.Controls;

namespace WELNEVEL.MapBookmarksPlugin.Windows
{
    public partial class ReportWindow : RadWindow, INotifyPropertyChanged
    {
        private string _text;
        private ICommand _okCommand;
        private readonly IMapPlugin _mapPlugin;
        private readonly IDirectionInfo _directionInfo;
        private readonly ISpatial _spatial;
        private readonly ISecondaryMap _secondaryMap;
        private readonly ContextViewModel _contextViewModel;

        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                PropertyChanged.Raise(() => Text);
            }
        }

        /// <summary>
        /// Shared by all Add calls and never cleared, so a second CreateReportFor on the same
        /// window puts the earlier report text in front of the new one.
        /// </summary>
        readonly StringBuilder _sb = new();

        public ReportWindow(IMapPlugin mapPlugin, IDirectionInfo directionInfo, ISpatial spatial, ISecondaryMap secondaryMap, ContextViewModel contextViewModel = null)
        {
            InitializeComponent();
            // The window is its own DataContext, so bindings resolve against its properties such
            // as Text and OkCmd.
            DataContext = this;
            _mapPlugin = mapPlugin;
            _directionInfo = directionInfo;
            _spatial = spatial;
            _secondaryMap = secondaryMap;
            _contextViewModel = contextViewModel;
        }

        private void Add(string s)
        {
            // Null or blank pieces are dropped completely, so they produce no empty line; AddNl is
            // the way to force a blank line.
            if (string.IsNullOrWhiteSpace(s))
            {
                return;    
            }
            _sb.Append($"{s}<br>");
        }

        private void AddNl()
        {
            _sb.Append($"<br>");
        }

        public ICommand OkCmd
        {
            get
            {
                // Created on first read and reused after that.
                return _okCommand ??= new RelayCommand(p =>
                {
                    Close();
                }, null);
            }
        }

        public void CreateReportFor(Bookmark bookmark)
        {
            var isDefault = bookmark.IsDefault ? "je výchozí pro mapu !" : string.Empty;
            AddName(bookmark.Name, bookmark.ShorcutKey, bookmark.ShortcutModifier, isDefault);
            AddDescription(bookmark.Text);
            AddNl();
            AddExtent(bookmark.GetExtent());
            AddNl();
            // A bookmark with a ContextId gets the name of the matching context, otherwise the
            // no-context line.
            AddContext(bookmark.ContextId);
            AddNl();
            Text = _sb.ToString();
        }

        private void AddContext(Guid? contextId)
        {
            // Compares Guid with Guid?, so a null ContextId matches nothing. This reads
            // _contextViewModel, so a bookmark report needs a window built with one.
            var name = _contextViewModel.Contexts.FirstOrDefault(x => x.Id == contextId);
            Add(name != null
                ? "Přiřazený kontext: " + name.Name
                : $"Bez přiřazeného kontextu.");
        }

        public void CreateReportFor(Context ctx)
        {
            // Four flag combinations give four results: both flags set, only IsIncidentDefault,
            // only IsDefault, and neither, which yields an empty string that AddName leaves out.
            var isDefault = ctx.IsDefault && ctx.IsIncidentDefault ? "je výchozí pro mapu a pro událost" :
                !ctx.IsDefault && ctx.IsIncidentDefault ? "je výchozí pro událost" :
                ctx.IsDefault && !ctx.IsIncidentDefault ? "je výchozí pro mapu" : string.Empty;

            AddName(ctx.Name, ctx.ShorcutKey, ctx.ShortcutModifier, isDefault);
            AddDescription(ctx.Text);
            AddNl();
            AddLayerProperties(ctx.LayerProperties);
            AddNl();
            Text = _sb.ToString();
        }

        private void AddExtent(Envelope extent)
        {
            Add("Extent:".Bold());
            // The coordinates are formatted with the current culture's number format.
            Add($"XMin: {extent.XMin}, YMin: {extent.YMin}, XMax: {extent.XMax}, YMax: {extent.YMax}");
        }

        private void AddUsedSpatialInfos(Dictionary<string, bool> usedSpatialInfos)
        {
            // A null dictionary counts as 0 and skips the detail lines, but the heading is always
            // written; the next two methods follow the same pattern.
            Add($"{"Reverzní geokódování".Bold()} (počet {usedSpatialInfos?.Count ?? 0})");
            if (usedSpatialInfos?.Count > 0)
            {
                ReportUsedSpatialInfo(usedSpatialInfos);
            }
        }

        private void AddUsedInfos(Dictionary<string, bool> usedInfos)
        {
            Add($"{"Info".Bold()} (počet {usedInfos?.Count ?? 0})");
            if (usedInfos?.Count > 0)
            {
                ReportUsedInfo(usedInfos);
            }
        }

        private void AddUsedDirections(Dictionary<string, bool?> usedDirections)
        {
            Add($"{"Směry".Bold()} (počet {usedDirections?.Count ?? 0})");
            if (usedDirections?.Count > 0)
            {
                ReportDirections(usedDirections);
            }
        }

        private void AddLayerProperties(List<LayerProperties> layerProperties)
        {
            // The header counts every stored entry. Each section below counts only entries found
            // in that section's collection, so the section counts need not add up to the header.
            Add($"{"Vrstvy".Bold()} (celk. počet nastavených v kontextu: {layerProperties?.Count ?? 0})");
            if (layerProperties?.Count > 0)
            {
                // Basemap and Map are dereferenced without checks, so this path needs a map with a
                // basemap.
                var layers = _mapPlugin.MapView.Map.Basemap.BaseLayers;
                AddNl();
                Add("Podkladové vrstvy".Bold());
                var cnt = ReportLayers(layerProperties, layers);
                // The total is the top-level Count, but matches can come from inside group layers.
                // For example, 3 matches against 2 top-level layers prints "3 z 2".
                Add($"[  počet nastavených vrstev: {cnt} z {layers.Count}  ]");

                var refLayers = _mapPlugin.MapView.Map.Basemap.ReferenceLayers;
                AddNl();
                Add("Referenční vrstvy".Bold());
                cnt = ReportLayers(layerProperties, refLayers);
                Add($"[  počet nastavených vrstev: {cnt} z {refLayers.Count}  ]");

                var operLayers = _mapPlugin.MapView.Map.OperationalLayers;
                AddNl();
                Add("Mapové vrstvy".Bold());
                cnt = ReportLayers(layerProperties, operLayers);
                Add($"[  počet nastavených vrstev: {cnt} z {operLayers.Count}  ]");

                AddNl();
                Add("Provozní vrstvy".Bold());
                var graphLayers = _mapPlugin.MapView.GraphicsOverlays;
                var layersList = new List<Esri.ArcGISRuntime.UI.GraphicsOverlay>();
                // Copied into a List so the GraphicsOverlay overloads of ReportLayers and
                // GetLayer, which take List<GraphicsOverlay>, apply.
                foreach (var cc in graphLayers)
                {
                    layersList.Add(cc);
                }

                var cntGraph = ReportLayers(layerProperties, layersList);
                // Overlays whose id contains "enoutages" in any case are skipped by ReportLayers
                // and reported here as one line, so they add at most 1 to the total however many
                // there are.
                var cntGraphEnoutages = ReportEnoutagesLayers(layerProperties, layersList);
                Add($"[  počet nastavených vrstev: {cntGraph + cntGraphEnoutages} z {layersList.Count} ]");
            }
        }

        private int ReportEnoutagesLayers(List<LayerProperties> layerProperties, List<Esri.ArcGISRuntime.UI.GraphicsOverlay> layerCollection)
        {
            var list = new List<LayerProperties>();
            layerProperties?.ForEach(lp =>
            {
                var lyr = GetLayer(lp.Id, layerCollection);
                if (lyr?.Item1?.Id?.ToLower().Contains("enoutages") == true)
                {
                    list.Add(lp);
                }
            });
            // One new overlay with id EnoutagesLayer represents every matched entry in a single
            // line. Visibility is true if any matched entry is visible, so entries with false and
            // true give true. Opacity is fixed at 1.0 and printed as 100%, and depth 0 means no
            // indent.
            var layer = new Esri.ArcGISRuntime.UI.GraphicsOverlay() {Id = "EnoutagesLayer"};

            if (list.Any())
            {
                var lpd = new LayerProperties()
                {
                    Opacity = 1.0,
                    Visibility = list.Any(x => x.Visibility)
                };
                AddLayer(lpd, layer, 0);
                return 1;
            }

            return 0;
        }

        private void AddDescription(string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                Add(text.Italic());
            }
        }

        private void AddName(string name, Key shorcutKey, ModifierKeys shortcutModifier, string isDefaultText)
        {
            // The name is bolded, then put in font size 4. For example, with a default text,
            // Control and F5, the line ends " - text (Control + F5)".
            var s = name.Bold().Font(4);

            if (!string.IsNullOrWhiteSpace(isDefaultText))
            {
                s += " - " + isDefaultText;
            }

            // The suffix appears only when a key is set, and the modifier is printed by its enum
            // name, including None.
            if (shorcutKey != Key.None)
            {
                s += $" ({shortcutModifier} + {shorcutKey})";
            }

            Add(s);
        }

        private void ReportUsedSpatialInfo(Dictionary<string, bool> dictionary)
        {
            foreach (var kvp in dictionary)
            {
                var name = _spatial.GetNameByUuid(kvp.Key);
                // bool.ToString gives True or False, and lowercasing turns that into true or
                // false.
                var state = kvp.Value.ToString().ToLower();

                // A uuid the service cannot name is still listed, in red, so stored entries with
                // no current configuration stay visible.
                Add(name != null
                    ? name.Font(null, "DarkBlue").Bold() + " - " + state
                    : ("Reverzní geokódování s uuid " + kvp.Key + " již není v konfiguraci.").Font(null, "Red"));
            }
        }

        private void ReportUsedInfo(Dictionary<string, bool> dictionary)
        {
            foreach (var kvp in dictionary)
            {
                var name = _directionInfo.GetUsedInfoNameByUuid(kvp.Key);
                var state = kvp.Value.ToString().ToLower();

                Add(name != null
                    ? name.Font(null, "DarkBlue").Bold() + " - " + state
                    : ("Info s uuid " + kvp.Key + " již není v konfiguraci.").Font(null, "Red"));
            }
        }

        private void ReportDirections(Dictionary<string, bool?> dictionary)
        {
            foreach (var kvp in dictionary)
            {
                var name = _directionInfo.GetDirectionNameByUuid(kvp.Key);
                // The switch covers true, false and null, so every stored tri-state value has its
                // own text.
                var state = kvp.Value switch
                {
                    true => "ze středu obrazovky",
                    false => "od kurzoru myši",
                    null => "vypnuto"
                };

                Add(name != null
                    ? name.Font(null, "DarkBlue").Bold() + " - " + state
                    : ("Směr s uuid " + kvp.Key + " již není v konfiguraci.").Font(null, "Red"));
            }
        }

        private int ReportLayers(List<LayerProperties> layerProperties, List<Esri.ArcGISRuntime.UI.GraphicsOverlay> layerCollection)
        {
            var cnt = 0;
            layerProperties?.ForEach(lp =>
            {
                var lyr = GetLayer(lp.Id, layerCollection);
                // These overlays are left to ReportEnoutagesLayers, so they are not listed one by
                // one.
                if (lyr?.Item1?.Id?.ToLower().Contains("enoutages") == true)
                {
                    // je to GraphicsOverlay Enoutage
                    return;
                }

                var lyró = lyr?.Item1;
                var cnt2 = lyr?.Item2 ?? 0;

                // Entries not found in this collection still reach AddLayer, with null and depth
                // 0, which writes nothing; only found layers raise the count.
                AddLayer(lp, lyró, cnt2);

                if (lyró is not null)
                {
                    cnt++;
                }
            });

            return cnt;
        }

        private int ReportLayers(List<LayerProperties> layerProperties, IReadOnlyList<Layer> layerCollection)
        {
            var cnt = 0;
            layerProperties?.ForEach(lp =>
            {
                // Searches group layers recursively, so Item2 is the nesting depth used for the
                // indent.
                var lyr = GetLayer(lp.Id, layerCollection);
                if (lyr?.Item1?.Id?.ToLower().Contains("enoutages") == true)
                {
                    return;
                }

                var lyró = lyr?.Item1;
                var cnt2 = lyr?.Item2 ?? 0;

                AddLayer(lp, lyró, cnt2);

                if (lyró is not null)
                {
                    cnt++;
                }
            });

            return cnt;
        }

        private void AddLayer(LayerProperties lp, Esri.ArcGISRuntime.UI.GraphicsOverlay graphicsLayer, int parentsCount)
        {
            var parents = string.Empty;

            // Each nesting level adds "--", so depth 2 gives "----". The transparent font makes it
            // indent without being visible.
            for (var i = 0; i < parentsCount; i++)
            {
                parents += "--";
            }

            parents = parents.Font(null, "Transparent");

            if (graphicsLayer != null)
            {
                // Overlays are labelled by Id, and a blank Id prints " - ".
                var name = string.IsNullOrWhiteSpace(graphicsLayer.Id) ? " - " : graphicsLayer.Id.Bold();
                // Opacity is printed as a fraction times 100, so 0.5 prints 50%.
                Add($"{parents}{name} - viditelnost: {lp.Visibility.ToString().ToLower()}, neprůhlednost: {lp.Opacity * 100.0}%");
            }
        }

        private void AddLayer(LayerProperties lp, Layer lyr, int parentsCount)
        {
            var parents = string.Empty;

            for (var i = 0; i < parentsCount; i++)
            {
                parents += "--";
            }

            parents = parents.Font(null, "Transparent");

            if (lyr != null)
            {
                var name = string.IsNullOrWhiteSpace(lyr.Name) ? " - " : lyr.Name.Bold();

                // The name is bolded first, then colored dark green for group layers and dark blue
                // for all others.
                if (lyr is GroupLayer)
                {
                    name = name.Font(null, "DarkGreen");
                }
                else
                {
                    name = name.Font(null, "DarkBlue");
                }

                Add($"{parents}{name} - viditelnost: {lp.Visibility.ToString().ToLower()}, neprůhlednost: {lp.Opacity * 100.0}%");
            }
        }

        private Tuple<Layer, int> GetLayer(string layerId, IReadOnlyList<Layer> layerCollection = null, int i = -1)
        {
            // i is the depth. A top-level call starts at -1, so top-level layers get 0, and each
            // GroupLayer recursion adds 1, so a layer inside one group returns 1. The search is
            // depth-first in collection order, returns the first match, and returns null when the
            // id appears nowhere.
            i++;
            foreach (var lyr in layerCollection)
            {
                if (lyr.Id == layerId)
                {
                    return new Tuple<Layer, int>(lyr, i);
                }

                if (lyr is GroupLayer)
                {
                    var lays = GetLayer(layerId, (lyr as GroupLayer).Layers, i);
                    if (lays != null)
                    {
                        return lays;
                    }
                }
            }

            return null;
        }

        private Tuple<Esri.ArcGISRuntime.UI.GraphicsOverlay, int> GetLayer(string layerId, List<Esri.ArcGISRuntime.UI.GraphicsOverlay> layerCollection, int i = -1)
        {
            // Overlays are searched flat, so a match here always has depth 0.
            i++;
            foreach (var lyr in layerCollection)
            {
                if (lyr.Id == layerId)
                {
                    return new Tuple<Esri.ArcGISRuntime.UI.GraphicsOverlay, int>(lyr, i);
                }
            }

            return null;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
