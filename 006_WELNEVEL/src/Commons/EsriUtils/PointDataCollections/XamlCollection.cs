/*
 * Keeps a list of observable items mirrored as point graphics on a GraphicsOverlay, and on an
 * optional second overlay, with each marker rendered from a WPF ControlTemplate bound to the item.
 * Item properties are read by name: the X and Y names give the location, the id name links an item
 * to its graphic through a graphic attribute, and the binding names are copied into attributes.
 * Add subscribes to each item's PropertyChanged, so later edits to the location, angle or bound
 * properties move the point, re-render the symbol or refresh attributes in place, and Remove
 * unsubscribes. CollectionChanged reports adds, removals and refreshes.
 */
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;
using WELNEVEL.Commons.Extensions;
using WELNEVEL.Commons.EsriUtils.XamlSymbol;

namespace WELNEVEL.Commons.EsriUtils.PointDataCollections;

/// <summary>
/// Every lookup takes the first item or graphic whose id matches, so duplicate ids resolve to the
/// earliest one.
/// </summary>
public class XamlCollection<T> : IMapCollection<T> where T : INotifyPropertyChanged
{
	private readonly List<T> _items = [];

	public string? AnglePropertyName { get; set; }
	/// <summary>
	/// When any of these properties changes, the symbol is re-rendered and the attributes are
	/// refreshed.
	/// </summary>
	public required List<string> BindingProperties { get; set; }

	public required GraphicsOverlay GraphicsOverlay { get; set; }


	/// <summary>
	/// Receives a clone of each added graphic, so updates and removals must change the two graphics
	/// separately.
	/// </summary>
	public GraphicsOverlay? SecondaryGraphicsOverlay { get; set; }

	public required string IdPropertyName { get; set; }
	public double OffsetX { get; set; }
	public double OffsetY { get; set; }
	public required ControlTemplate SymbolControlTemplate { get; set; }
	public bool ToCenterSymbol { get; set; } = true;
	public int? WidthSymbol { get; set; }
	public int? HeightSymbol { get; set; }
	public string? TypePropertyName { get; set; }
	public required string XPropertyName { get; set; }
	public required string YPropertyName { get; set; }

	/// <summary>
	/// Attributes are set before the symbol is rendered, and the handler is removed before it is
	/// added so that it stays attached only once.
	/// </summary>
	public void Add(T item)
	{
        MapPoint mapPoint = GetMapPoint(item);
		Graphic graphic = new(mapPoint);

		graphic.Attributes.Add(IdPropertyName, item.GetPropertyValue(IdPropertyName));
		if (!string.IsNullOrWhiteSpace(TypePropertyName))
		{
			graphic.Attributes.Add(TypePropertyName, item.GetPropertyValue(TypePropertyName));
		}
		// Names already used for the id or the type are skipped, because adding an existing key to
		// the attributes dictionary would fail.
		BindingProperties?.ForEach(s =>
		{
			if (!graphic.Attributes.ContainsKey(s))
				graphic.Attributes.Add(s, item.GetPropertyValue(s));
		});
		item.PropertyChanged -= ItemOnPropertyChanged;
		item.PropertyChanged += ItemOnPropertyChanged;
		SetSymbol(item, graphic);

		_items.Add(item);
        GraphicsOverlay.Graphics.Add(graphic);
		SecondaryGraphicsOverlay?.Graphics.Add(graphic.Clone());
		CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, item));
	}

	public bool Any() => Items.Any();

	public void Clear()
	{
		// Removal events are raised while the list still holds the items, then the list and both
		// overlays are emptied.
		foreach (var i in _items)
			CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, i));
		_items.Clear();
        GraphicsOverlay?.Graphics.Clear();
		SecondaryGraphicsOverlay?.Graphics.Clear();
	}

	public int Count => _items.Count;

	public T? FirstOrDefault(Func<T, bool> func) => _items.FirstOrDefault(func);

	public T? FirstOrDefault() => _items.FirstOrDefault();

	/// <summary>
	/// Returns the live backing list, so edits made through it skip the overlays and the events.
	/// </summary>
	public List<T> Items => _items;

	public void Remove(T item)
	{
		// The stored item is matched by id value, not by reference, and graphics are matched by
		// the string form of their id attribute.
		var toDel = _items.FirstOrDefault(x => x.GetPropertyValue(IdPropertyName).Equals(item.GetPropertyValue(IdPropertyName)));
		if (toDel is not null)
			_items.Remove(toDel);
		var graphicToDel = GraphicsOverlay.Graphics.FirstOrDefault(x => x.Attributes[IdPropertyName]?.ToString() == item.GetPropertyValue(IdPropertyName)?.ToString());
		if (graphicToDel is not null)
			GraphicsOverlay.Graphics.Remove(graphicToDel);
		var graphic2ToDel = SecondaryGraphicsOverlay?.Graphics.FirstOrDefault(x => x.Attributes[IdPropertyName]?.ToString() == item.GetPropertyValue(IdPropertyName)?.ToString());
		if (graphic2ToDel is not null && SecondaryGraphicsOverlay is not null)
			SecondaryGraphicsOverlay.Graphics.Remove(graphic2ToDel);
		item.PropertyChanged -= ItemOnPropertyChanged;
		CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, item));
	}

	/// <summary>
	/// Finds the item by the graphic's id attribute and goes through Remove(T), so both overlays
	/// and the handler are dealt with; a graphic with no matching item is left on the overlay.
	/// </summary>
	public void Remove(Graphic graphic)
	{
		var toDel = _items.FirstOrDefault(x => graphic.Attributes[IdPropertyName]?.ToString() == x.GetPropertyValue(IdPropertyName)?.ToString());
		if (toDel is not null)
			Remove(toDel);
	}

	/// <summary>
	/// Re-syncs the type, the bound attributes, the location and the symbol of an item that is
	/// already stored, then raises Refresh. It does nothing if no stored item or primary graphic
	/// has the id.
	/// </summary>
	public void Update(T item)
	{
        
		if (_items.FirstOrDefault(x => x.GetPropertyValue(IdPropertyName).Equals(item.GetPropertyValue(IdPropertyName))) == null)
			return;
		var graphic = GraphicsOverlay.Graphics.FirstOrDefault(x => x.Attributes[IdPropertyName]?.ToString() == item.GetPropertyValue(IdPropertyName)?.ToString());
		var graphic2 = SecondaryGraphicsOverlay?.Graphics.FirstOrDefault(x => x.Attributes[IdPropertyName]?.ToString() == item.GetPropertyValue(IdPropertyName)?.ToString());

		if (graphic is null)
            return;

        if (!string.IsNullOrWhiteSpace(TypePropertyName))
		{
			graphic.Attributes[TypePropertyName] = item.GetPropertyValue(TypePropertyName);
			if (graphic2 is not null)
				graphic2.Attributes[TypePropertyName] = item.GetPropertyValue(TypePropertyName);
		}
        
        // Unlike Add, this overwrites through the indexer, so keys shared with the id or the type
        // are set again.
        BindingProperties?.ForEach(s =>
		{
			graphic.Attributes[s] = item.GetPropertyValue(s);
			if (graphic2 is not null)
				graphic2.Attributes[s] = item.GetPropertyValue(s);
		});
		var mapPoint = GetMapPoint(item);
		graphic.Geometry = mapPoint;
		if (graphic2 is not null)
			graphic2.Geometry = mapPoint;
		SetSymbol(item, graphic, graphic2);
		CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Refresh, item));
	}

	public IEnumerable<T> Where(Func<T, bool> func) => Items.Where(func);

	/// <summary>
	/// If either coordinate is blank, the point is (0, 0) in EsriConstants.SpatialReferenceSjtsk.
	/// Otherwise both strings are parsed with the current culture into a point with no spatial
	/// reference; for example, "-742000.5" and "-1043000.2" give that point. Text that cannot be
	/// parsed throws out of Add or Update.
	/// </summary>
	private MapPoint GetMapPoint(T item)
	{
		var xValue = item.GetPropertyValue(XPropertyName);
		var yValue = item.GetPropertyValue(YPropertyName);

		if (string.IsNullOrWhiteSpace(xValue) || string.IsNullOrWhiteSpace(yValue))
		{
			return new MapPoint(0, 0, EsriConstants.SpatialReferenceSjtsk);
		}

		var x = Convert.ToDouble(xValue);
		var y = Convert.ToDouble(yValue);
		return new MapPoint(x, y);

	}

	/// <summary>
	/// Dispatches on the changed property name, and one change can start several steps; for
	/// example, a binding property that is also the angle renders the symbol twice.
	/// "DynamicFeature" renders the symbol and moves the point, and it refreshes attributes only if
	/// some binding name contains that text.
	/// </summary>
	private void ItemOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		T item = (T)sender!;
		if (e.PropertyName == "DynamicFeature")
		{
			UpdateSymbol(item);
			UpdateGeometry(item);
		}

		if (BindingProperties!.Contains(e.PropertyName!))
			UpdateSymbol(item);

		if (e.PropertyName == XPropertyName || e.PropertyName == YPropertyName)
			UpdateGeometry(item);

		if (e.PropertyName == AnglePropertyName)
			UpdateSymbol(item);

		if (BindingProperties.Contains(e.PropertyName!))
			UpdateAttribues(item);

		if (e.PropertyName == "DynamicFeature")
		{
			if (BindingProperties.Exists(s => s.Contains("DynamicFeature")))
				UpdateAttribues(item);
		}
	}

	/// <summary>
	/// Renders the template for the item to image bytes and wraps them in a picture marker with the
	/// set offsets and the item's angle, or 0 when the angle is blank. Any exception, including an
	/// angle that cannot be parsed, is swallowed and leaves the graphic's previous symbol, which is
	/// none during Add.
	/// </summary>
	private void SetSymbol(T item, Graphic graphic, Graphic? graphic2 = null)
	{
		try
		{
			var byteArray = XamlToBitmapConverter.GetImageData(item!, SymbolControlTemplate, ToCenterSymbol, WidthSymbol, HeightSymbol);
			var anglePropertyValue = item.GetPropertyValue(AnglePropertyName);

			var pictureMarkerSymbol = new PictureMarkerSymbol(new RuntimeImage(byteArray))
			{
				OffsetX = OffsetX,
				OffsetY = OffsetY,
				Angle = !string.IsNullOrWhiteSpace(anglePropertyValue) ? Convert.ToDouble(anglePropertyValue) : 0
			};
			graphic.Symbol = pictureMarkerSymbol;
			if (graphic2 is not null)
				graphic2.Symbol = pictureMarkerSymbol.Clone();
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// These lookups compare the raw attribute object with Equals, not its string form as Remove
	/// and Update do.
	/// </summary>
	private void UpdateGeometry(T item)
	{
		var graphic = GraphicsOverlay.Graphics.FirstOrDefault(x => x.Attributes[IdPropertyName].Equals(item.GetPropertyValue(IdPropertyName)));
		var graphic2 = SecondaryGraphicsOverlay?.Graphics.FirstOrDefault(x => x.Attributes[IdPropertyName].Equals(item.GetPropertyValue(IdPropertyName)));

		if (graphic is not null)
			graphic.Geometry = GetMapPoint(item);
		// The secondary graphic takes the geometry already computed for the primary one instead of
		// parsing the coordinates again.
		if (graphic2 is not null)
			graphic2.Geometry = graphic.Geometry;
	}

	private void UpdateSymbol(T item)
	{
		var graphic = GraphicsOverlay.Graphics.FirstOrDefault(x => x.Attributes[IdPropertyName].Equals(item.GetPropertyValue(IdPropertyName)));
		var graphic2 = SecondaryGraphicsOverlay?.Graphics.FirstOrDefault(x => x.Attributes[IdPropertyName].Equals(item.GetPropertyValue(IdPropertyName)));

		if (graphic is not null)
			SetSymbol(item, graphic, graphic2);
	}

	/// <summary>
	/// Copies only the binding properties; the type attribute changes only in Update.
	/// </summary>
	private void UpdateAttribues(T item)
	{
		var graphic = GraphicsOverlay.Graphics.FirstOrDefault(x => x.Attributes[IdPropertyName].Equals(item.GetPropertyValue(IdPropertyName)));
		var graphic2 = SecondaryGraphicsOverlay?.Graphics.FirstOrDefault(x => x.Attributes[IdPropertyName].Equals(item.GetPropertyValue(IdPropertyName)));
        

		BindingProperties?.ForEach(s =>
		{
			if (graphic is not null)
				graphic.Attributes[s] = item.GetPropertyValue(s);
			if (graphic2 is not null)
				graphic2.Attributes[s] = item.GetPropertyValue(s);
		});
	}

	public event CollectionChangeEventHandler? CollectionChanged;

	/// <summary>
	/// Returns default when the graphic is null or no item's id equals its id attribute.
	/// </summary>
	public T? GetByGraphic(Graphic? graphic)
	{
		if (graphic is null)
			return default;

		return _items.FirstOrDefault(x => x.GetPropertyValue(IdPropertyName).Equals(graphic.Attributes[IdPropertyName]));
	}

	/// <summary>
	/// Template, size, offset and centering settings are read only during rendering, so this
	/// carries changes to them over to existing graphics.
	/// </summary>
	public void UpdateSymbols()
	{
		foreach (var i in _items)
			UpdateSymbol(i);
	}
}
