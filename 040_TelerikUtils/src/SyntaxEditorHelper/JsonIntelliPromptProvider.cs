/*
 * Builds IntelliPrompt completion lists for a Telerik syntax editor used on JSON text. One list
 * holds the three JSON literals plus a fixed set of mapping-related key names, and the other holds
 * only the literals. Each call fetches one glyph image from GlyphUtils and builds a new
 * collection, so every item in a list shares one image source, and callers can change the list
 * they get without affecting later calls.
 */
using Telerik.Windows.Controls.SyntaxEditor.UI.IntelliPrompt.Completion;
using TelerikUtils.Glyphs;

namespace TelerikUtils.SyntaxEditorHelper
{
 public class JsonIntelliPromptProvider
 {
 public static CompletionInfoCollection GetCompletionItems()
 {
// Fetched once per call and reused for every entry below, so all entries show the same icon.
var glyph = GlyphUtils.GetGlyphImageSource("&#xe005;", null, 12);
 var items = new CompletionInfoCollection
 {
 new CompletionInfo("true", glyph),
 new CompletionInfo("false", glyph),
 new CompletionInfo("null", glyph),
 // Mapping stuff
 new CompletionInfo("authoringApp", glyph),
 new CompletionInfo("authoringAppVersion", glyph),
 new CompletionInfo("baseMap", glyph),
 new CompletionInfo("baseMapLayers", glyph),
 new CompletionInfo("id", glyph),
 new CompletionInfo("layerType", glyph),
 new CompletionInfo("title", glyph),
 new CompletionInfo("url", glyph),
 new CompletionInfo("initialState", glyph),
 new CompletionInfo("viewpoint", glyph),
 new CompletionInfo("targetGeometry", glyph),
 new CompletionInfo("spatialReference", glyph),
 new CompletionInfo("latestWkid", glyph),
 new CompletionInfo("wkid", glyph),
 new CompletionInfo("xmax", glyph),
 new CompletionInfo("xmin", glyph),
 new CompletionInfo("ymax", glyph),
 new CompletionInfo("ymin", glyph),
 new CompletionInfo("operationalLayers", glyph),
 new CompletionInfo("itemId", glyph),
 new CompletionInfo("layers", glyph),
 new CompletionInfo("popupInfo", glyph),
 new CompletionInfo("fieldInfos", glyph),
 new CompletionInfo("fieldName", glyph),
 new CompletionInfo("isEditable", glyph),
 new CompletionInfo("label", glyph),
 new CompletionInfo("visible", glyph),
 new CompletionInfo("format", glyph),
 new CompletionInfo("digitSeparator", glyph),
 new CompletionInfo("places", glyph),
 new CompletionInfo("popupElements", glyph),
 new CompletionInfo("type", glyph),
 new CompletionInfo("referenceScale", glyph),
 new CompletionInfo("timeZone", glyph),
 new CompletionInfo("version", glyph),
 };

 return items;
 }

 /// <summary>
 /// The same three literal entries that open GetCompletionItems, without the mapping key names, for
 /// editors that need plain JSON suggestions only.
 /// </summary>
 public static CompletionInfoCollection GetCompletionItemsBase()
 {
 var glyph = GlyphUtils.GetGlyphImageSource("&#xe005;", null, 12);
 var items = new CompletionInfoCollection
 {
 new CompletionInfo("true", glyph),
 new CompletionInfo("false", glyph),
 new CompletionInfo("null", glyph)
 };

 return items;
 }
}
}
