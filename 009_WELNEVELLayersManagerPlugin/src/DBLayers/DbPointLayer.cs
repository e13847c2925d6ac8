using System.Globalization;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using System.Xml.Linq;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Newtonsoft.Json.Linq;
using WELNEVEL.CatalogModel.Model.GeoRSS;
using WELNEVEL.CatalogModel.Model.JSON;
using WELNEVEL.CatalogModel.Model.SQLLayerModel;
using WELNEVEL.CatalogModel.Model.XML;
using WELNEVEL.Commons.EsriUtils;
using WELNEVEL.Commons.Utils;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.PluginInterfaces.Models;
using WELNEVEL.LayersManagerPlugin.DBLayers.Model;
using EPSGCodes = WELNEVEL.GisCore.PluginInterfaces.SQLLayer.EPSGCodes;
using SQLDBType = WELNEVEL.GisCore.PluginInterfaces.SQLLayer.SQLDBType;

namespace WELNEVEL.LayersManagerPlugin.DBLayers;

/// <summary>
/// Map layer of a point source from the catalog (a SQL layer, a JSON or XML document, a GeoRSS feed): its
/// points drawn with their symbols, reloaded after each change of the map extent when the source filters by
/// extent, and the map tip of the points under the mouse.
/// </summary>
public class DbPointLayer
{
    /// <summary>
    /// Most rows a SQL layer of the catalog asks for at once.
    /// </summary>
    public const int MaxCountElement = 1000;

    private const string SymbolField = "SymbolValue";
    private static readonly HttpClient Http = new();

    private readonly IMapPlugin _mapPlugin;
    private readonly Func<Envelope, Task<IEnumerable<DbObject>>> _load;
    private readonly FeatureCollection _collection = new();
    private List<DbObject> _objects = new();
    private double _resolution = 1;

    public FeatureCollectionLayer Layer { get; }

    public IReadOnlyList<DbObject> Objects => _objects;

    /// <summary>
    /// The loader's settings of a SQL layer (null for the other sources).
    /// </summary>
    public SqlLayerEx SqlLayer { get; private init; }

    private static readonly ConditionalWeakTable<Layer, DbPointLayer> PointLayers = new();

    /// <summary>
    /// The point layer behind a map layer, or null when the map layer is not one.
    /// </summary>
    public static DbPointLayer Find(Layer layer) => layer != null && PointLayers.TryGetValue(layer, out var pointLayer) ? pointLayer : null;

    private DbPointLayer(string name, IMapPlugin mapPlugin, bool byExtent, Func<Envelope, Task<IEnumerable<DbObject>>> load)
    {
        _mapPlugin = mapPlugin;
        _load = load;
        Layer = new FeatureCollectionLayer(_collection) { Id = Guid.NewGuid().ToString(), Name = name };
        PointLayers.Add(Layer, this);
        mapPlugin.MapExtentChanged += async (extent, scale, resolution) =>
        {
            _resolution = resolution;
            if (byExtent && IsShown())
            {
                await LoadAsync(extent);
            }
        };
        mapPlugin.MapMouseMoveThrottled += (position, e) => ShowMaptip(position);
    }

    public static Task<Layer> CreateAsync(SQLLayer sqlLayer, IMapPlugin mapPlugin)
    {
        var layer = ToSqlLayerEx(sqlLayer);
        // Without a geometry column only MySQL filters by the X and Y columns; the others load their rows once.
        var byExtent = !string.IsNullOrWhiteSpace(layer.ShapeAttribute) || layer.DbType == SQLDBType.MySQL;
        return CreateAsync(new DbPointLayer(sqlLayer.Name, mapPlugin, byExtent, async extent => byExtent
            ? await DBLayerLoader.GetValuesAsync(layer, ToDbExtent(extent, layer.DbEpsgCode))
            : await DBLayerLoader.GetAllValuesAsync(layer)) { SqlLayer = layer });
    }

    public static Task<Layer> CreateAsync(JSONLayer jsonLayer, IMapPlugin mapPlugin) =>
        CreateAsync(new DbPointLayer(jsonLayer.Name, mapPlugin, false, async _ => ReadJson(await Http.GetStringAsync(jsonLayer.URL), jsonLayer)));

    public static Task<Layer> CreateAsync(XMLLayer xmlLayer, IMapPlugin mapPlugin) =>
        CreateAsync(new DbPointLayer(xmlLayer.Name, mapPlugin, false, async _ => ReadXml(await Http.GetStringAsync(xmlLayer.URL), xmlLayer)));

    public static Task<Layer> CreateAsync(GeoRSSService geoRssService, IMapPlugin mapPlugin) =>
        CreateAsync(new DbPointLayer(geoRssService.Url, mapPlugin, false, async _ => ReadGeoRss(await Http.GetStringAsync(geoRssService.Url))));

    private static async Task<Layer> CreateAsync(DbPointLayer pointLayer)
    {
        await pointLayer.LoadAsync(pointLayer._mapPlugin.GetExtent());
        return pointLayer.Layer;
    }

    /// <summary>
    /// The catalog's SQL layer as the loader reads it: every column goes into the map tip.
    /// </summary>
    public static SqlLayerEx ToSqlLayerEx(SQLLayer sqlLayer) => new()
    {
        ConnectionString = sqlLayer.ConnectionString,
        TableName = sqlLayer.TableName,
        XAttribute = sqlLayer.XAttribute,
        YAttribute = sqlLayer.YAttribute,
        DbType = sqlLayer.DbType,
        DbEpsgCode = sqlLayer.DbEpsgCode,
        Columns = sqlLayer.Columns,
        AttributesList = sqlLayer.Columns?.ToList() ?? new List<string>(),
        MapTipTemplate = MaptipTemplate(sqlLayer.Columns),
        MaxCountElement = MaxCountElement
    };

    /// <summary>
    /// Replaces the points with those the source gives for the extent; a failed load keeps the old ones.
    /// </summary>
    public async Task LoadAsync(Envelope extent)
    {
        List<DbObject> objects;
        try
        {
            objects = (await _load(extent))?.Where(o => o != null).ToList();
        }
        catch (Exception)
        {
            return;
        }

        if (objects == null)
        {
            return;
        }

        var table = new FeatureCollectionTable(new List<Field> { new(SymbolField, SymbolField) }, GeometryType.Point,
            EsriConstants.SpatialReferenceSjtsk, false, false) { Renderer = CreateRenderer(objects) };
        foreach (var dbObject in objects)
        {
            var feature = table.CreateFeature();
            feature.Geometry = new MapPoint(dbObject.X, dbObject.Y, EsriConstants.SpatialReferenceSjtsk);
            feature.Attributes[SymbolField] = dbObject.SymbolValue;
            await table.AddFeatureAsync(feature);
        }

        _objects = objects;
        _collection.Tables.Clear();
        _collection.Tables.Add(table);
    }

    private bool IsShown() => Layer.IsVisible && _mapPlugin.MapView?.Map?.AllLayers.Contains(Layer) == true;

    private void ShowMaptip(MapPoint position)
    {
        if (position == null || !IsShown())
        {
            return;
        }

        var tolerance = 8 * _resolution;
        var hits = _objects.Where(o => !string.IsNullOrWhiteSpace(o.MaptipResult) &&
                                       Math.Abs(o.X - position.X) <= tolerance && Math.Abs(o.Y - position.Y) <= tolerance)
            .Select(o => MaptipResult.Create(false, o.MaptipResult, null, new MapPoint(o.X, o.Y, EsriConstants.SpatialReferenceSjtsk), Colors.Black))
            .ToList();
        if (hits.Count > 0)
        {
            _mapPlugin.ShowMapTooltip(hits);
        }
    }

    /// <summary>
    /// One symbol for each value of the symbol column (a value naming a marker style draws that style).
    /// </summary>
    private static Renderer CreateRenderer(List<DbObject> objects)
    {
        var renderer = new UniqueValueRenderer { DefaultSymbol = CreateSymbol(objects.FirstOrDefault()) };
        renderer.FieldNames.Add(SymbolField);
        foreach (var dbObject in objects.Where(o => !string.IsNullOrEmpty(o.SymbolValue)).GroupBy(o => o.SymbolValue).Select(g => g.First()))
        {
            renderer.UniqueValues.Add(new UniqueValue(dbObject.SymbolValue, dbObject.SymbolValue, CreateSymbol(dbObject), dbObject.SymbolValue));
        }

        return renderer;
    }

    private static Symbol CreateSymbol(DbObject dbObject)
    {
        if (dbObject == null)
        {
            return new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, System.Drawing.Color.Red, 10);
        }

        var style = Enum.TryParse<SimpleMarkerSymbolStyle>(dbObject.SymbolValue, true, out var named) ? named : dbObject.SymbolType;
        return new SimpleMarkerSymbol(style, (dbObject.FillColor as SolidColorBrush)?.ToColor() ?? System.Drawing.Color.Red, dbObject.Size)
        {
            Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, (dbObject.BorderColor as SolidColorBrush)?.ToColor() ?? System.Drawing.Color.Black, dbObject.BorderSize),
            Angle = dbObject.Angle,
            OffsetX = dbObject.OffsetX,
            OffsetY = dbObject.OffsetY
        };
    }

    /// <summary>
    /// The map extent (S-JTSK) in the coordinates the table stores; Auto leaves it as it is.
    /// </summary>
    private static Envelope ToDbExtent(Envelope extent, EPSGCodes epsgCode) =>
        extent == null || epsgCode is EPSGCodes.Auto or EPSGCodes.SJTSK
            ? extent
            : GeometryEngine.Project(extent, SpatialReference.Create((int)epsgCode)) as Envelope ?? extent;

    private static string MaptipTemplate(IEnumerable<string> names) =>
        names?.Any() == true ? string.Join("{#NL}", names.Select(n => $"{n}: {{{n}}}")) : null;

    /// <summary>
    /// Items are the children of ItemsAttribute (a JSON path; the root when empty); X and Y are the item's
    /// XAttribute and YAttribute, or the first two values of its PositionAttribute array, and the item's plain
    /// values make the map tip.
    /// </summary>
    public static IEnumerable<DbObject> ReadJson(string json, JSONLayer jsonLayer)
    {
        var root = JToken.Parse(json);
        var items = string.IsNullOrWhiteSpace(jsonLayer.ItemsAttribute) ? root : root.SelectToken(jsonLayer.ItemsAttribute);
        return (items?.Children() ?? Enumerable.Empty<JToken>()).OfType<JObject>().Select(item =>
        {
            var position = string.IsNullOrWhiteSpace(jsonLayer.PositionAttribute) ? null : item.SelectToken(jsonLayer.PositionAttribute) as JArray;
            return Create((position?.ElementAtOrDefault(0) ?? item.SelectToken(jsonLayer.XAttribute ?? string.Empty))?.ToString(),
                (position?.ElementAtOrDefault(1) ?? item.SelectToken(jsonLayer.YAttribute ?? string.Empty))?.ToString(),
                item.Properties().Where(p => p.Value is JValue).Select(p => (p.Name, p.Value.ToString())));
        }).ToList();
    }

    /// <summary>
    /// Items are the elements named ItemsAttribute; X and Y are their attributes or child elements, and
    /// those with plain text make the map tip.
    /// </summary>
    public static IEnumerable<DbObject> ReadXml(string xml, XMLLayer xmlLayer)
    {
        return XDocument.Parse(xml).Descendants().Where(e => e.Name.LocalName == xmlLayer.ItemsAttribute)
            .Select(item => Create(XmlValue(item, xmlLayer.XAttribute), XmlValue(item, xmlLayer.YAttribute), XmlValues(item))).ToList();
    }

    /// <summary>
    /// Items of an RSS or Atom feed with a georss:point ("lat lon") or geo:lat and geo:long.
    /// </summary>
    public static IEnumerable<DbObject> ReadGeoRss(string xml)
    {
        return XDocument.Parse(xml).Descendants().Where(e => e.Name.LocalName is "item" or "entry").Select(item =>
        {
            var point = XmlValue(item, "point")?.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return point?.Length == 2
                ? Create(point[1], point[0], XmlValues(item))
                : Create(XmlValue(item, "long"), XmlValue(item, "lat"), XmlValues(item));
        }).ToList();
    }

    private static string XmlValue(XElement item, string name) =>
        item.Attributes().FirstOrDefault(a => a.Name.LocalName == name)?.Value ??
        item.Elements().FirstOrDefault(e => e.Name.LocalName == name)?.Value;

    private static IEnumerable<(string, string)> XmlValues(XElement item) =>
        item.Attributes().Select(a => (a.Name.LocalName, a.Value))
            .Concat(item.Elements().Where(e => !e.HasElements).Select(e => (e.Name.LocalName, e.Value)));

    private static DbObject Create(string x, string y, IEnumerable<(string Name, string Value)> attributes)
    {
        if (!double.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out var dx) ||
            !double.TryParse(y, NumberStyles.Float, CultureInfo.InvariantCulture, out var dy))
        {
            return null;
        }

        var values = attributes.GroupBy(a => a.Name).ToDictionary(g => g.Key, g => (string?)g.First().Value);
        var dbObject = new DbObject(dx, dy, EPSGCodes.Auto);
        dbObject.SetMapTipText(MaptipTemplate(values.Keys), values);
        return dbObject;
    }
}
