/*
 * Keeps a list of items and, beside it, one map Graphic per item in a GraphicsOverlay. An item and
 * its graphic are matched by the string value of the IdPropertyName path, which Add stores as a
 * graphic attribute. Positions come from the X and Y property paths. A PropertyChanged handler,
 * attached in Add, moves a graphic or rewrites its type attribute when the item changes.
 * CollectionChanged reports each add, remove and refresh.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace WELNEVEL.Commons.EsriUtils.PointDataCollections
{
	public class RendererCollection<T> : IMapCollection<T>
		where T : System.ComponentModel.INotifyPropertyChanged
	{
		#region Private Fields

		private readonly List<T> _items = new List<T>();

		#endregion Private Fields

		#region Public Properties

		public int Count => _items.Count;
		/// <summary>
		/// Add, Remove, Update and the lookups use this overlay without a null check; only Clear
		/// tolerates a null overlay.
		/// </summary>
		public required GraphicsOverlay GraphicsOverlay { get; set; }
		public required string IdPropertyName { get; set; }
		public List<T> Items => _items;
		/// <summary>
		/// When this is the WGS84 constant, coordinates are projected to
		/// EsriConstants.SpatialReferenceSjtsk; any other value makes a point with no spatial
		/// reference.
		/// </summary>
		public SpatialReference SpatialReference { get; set; } = EsriConstants.SpatialReferenceSjtsk;
		public string TypePropertyName { get; set; }
		public required string XPropertyName { get; set; }
		public required string YPropertyName { get; set; }
		/// <summary>
		/// Extra property paths copied into graphic attributes; Add skips a name already present,
		/// such as the Id or type name.
		/// </summary>
		public List<string> BindingProperties { get; set; }

		#endregion Public Properties

		#region Public Events

		public event CollectionChangeEventHandler CollectionChanged;
        #endregion Public Events

        #region Public Methods

        /// <summary>
        /// Adds an item to the map and graphics overlay.
        /// </summary>
        /// <param name="item"></param>
        public void Add(T item)
        {
            MapPoint mapPoint = GetMapPoint(item);

            Graphic graphic = new Graphic(mapPoint);

            // The stored value is the string from GetPropertyValue; GetGraphic, Remove(Graphic)
            // and GetByGraphic all match on this attribute.
            graphic.Attributes.Add(IdPropertyName, item.GetPropertyValue(IdPropertyName));

            if (!String.IsNullOrWhiteSpace(TypePropertyName))
            {
                graphic.Attributes.Add(TypePropertyName, item.GetPropertyValue(TypePropertyName));
            }

            BindingProperties?.ForEach(
                s =>
                {
                    if (!graphic.Attributes.ContainsKey(s))
                    {
                        graphic.Attributes.Add(s, item.GetPropertyValue(s));
                    }
                });

            item.PropertyChanged += ItemOnPropertyChanged;

            _items.Add(item);

            GraphicsOverlay.Graphics.Add(graphic);

            // Add does not check for an existing Id, so a duplicate gives a second graphic, and Id
            // lookups then return the first match.
            CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, item));
        }

        /// <summary>
        /// Clears the graphics overlay
        /// </summary>
        public void Clear()
        {
            // A Remove event is raised for each item before the list and the overlay are emptied.
            foreach (var item in _items)
            {
                CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, item));
            }

            _items.Clear();
            GraphicsOverlay?.Graphics.Clear();
        }

        public T FirstOrDefault(Func<T, bool> func)
        {
            return _items.FirstOrDefault(func);
        }

        public T FirstOrDefault()
        {
            return _items.FirstOrDefault();
        }

        public void Remove(T item)
        {
            // The stored item is found by Id, so a different instance with the same Id removes it;
            // unsubscribing and the event use the passed instance.
            var existingItem = GetItem(item);
            if (existingItem != null)
            {
                _items.Remove(existingItem);
            }

            Graphic graphic = GetGraphic(item);
            if (graphic != null)
            {
                GraphicsOverlay.Graphics.Remove(graphic);
            }

            item.PropertyChanged -= ItemOnPropertyChanged;

            CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, item));
        }

        public void Remove(Graphic graphic)
        {
            // If no item has the graphic's Id, nothing is removed and no event is raised.
            T item =
                (from x in _items
                 where graphic.Attributes[IdPropertyName]?.ToString() == x.GetPropertyValue(IdPropertyName)?.ToString()
                 select x).FirstOrDefault();

            if (item != null)
            {
                Remove(item);
            }
        }

        /// <summary>
        /// Nothing happens unless both the stored item and its graphic are found; then the type and
        /// binding attributes are rewritten, the point is rebuilt, and Refresh is raised.
        /// </summary>
        public void Update(T item)
        {
            T existingItem = GetItem(item);
            if (existingItem == null)
                return;

            Graphic graphic = GetGraphic(item);
            if (graphic == null)
                return;

            if (!String.IsNullOrWhiteSpace(TypePropertyName))
            {
                graphic.Attributes[TypePropertyName] = item.GetPropertyValue(TypePropertyName);
            }

            BindingProperties?.ForEach(
                s =>
                    graphic.Attributes[s] = item.GetPropertyValue(s));

            MapPoint mapPoint = GetMapPoint(item);
            graphic.Geometry = mapPoint;
            CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Refresh, item));
        }

        /// <summary>
        /// Returns the item, which is equal to the original item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private T GetItem(T item)
        {
            return _items.FirstOrDefault(x => x.GetPropertyValue(IdPropertyName).Equals(item.GetPropertyValue(IdPropertyName)));
        }

        private MapPoint GetMapPoint(T item)
        {
            var x = Convert.ToDouble(item.GetPropertyValue(XPropertyName));
            var y = Convert.ToDouble(item.GetPropertyValue(YPropertyName));

            if (SpatialReference == EsriConstants.SpatialReferenceWgs84)
            {
                return GeometryEngine.Project(new MapPoint(x, y, SpatialReference), EsriConstants.SpatialReferenceSjtsk) as MapPoint;
            }
            else return new MapPoint(x, y);
        }

        private void ItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            T item = (T)sender;

            var propertyName = e.PropertyName;
            // Binding properties are not refreshed here; only Update rewrites them.
            if (propertyName == XPropertyName || propertyName == YPropertyName || propertyName == "DynamicFeature")
            {
                Graphic graphic = GetGraphic(item);
				if (graphic != null)
				{
					graphic.Geometry = GetMapPoint(item);
				}
			}


            if (propertyName == TypePropertyName)
            {
				Graphic graphic = GetGraphic(item);
				if (graphic != null)
				{
					graphic.Attributes[TypePropertyName] = item.GetPropertyValue(TypePropertyName);
				}
			}
        }

		private Graphic GetGraphic(T item)
		{
			// Each lookup scans every graphic in the overlay, so SetVisible over n items costs
			// about n times the overlay size.
			return (from x in GraphicsOverlay.Graphics
					where x.Attributes[IdPropertyName]?.ToString() == item.GetPropertyValue(IdPropertyName)?.ToString()
					select x).FirstOrDefault();
		}

		#endregion Public Methods
		public IEnumerable<T> Where(Func<T, bool> func)
		{
			return Items.Where(func);
		}

		public bool Any()
		{
			return Items.Any();
		}

		public T GetByGraphic(Graphic graphic)
		{
			if(graphic==null)
			{
				return default(T);
			}
			else
			{
				// The item's Id string is compared with the raw attribute object, which matches
				// graphics made by Add because Add stores that same string.
				return Items.FirstOrDefault(x => x.GetPropertyValue(IdPropertyName).
				Equals(graphic.Attributes[IdPropertyName]));
			}
		
		}

		/// <summary>
		/// Only visibility changes, and items and graphics stay in place; an item whose Id is not
		/// in the collection is skipped.
		/// </summary>
		public void SetVisible(List<T> items, bool visible)
		{
			foreach (var item in items)
			{
				T existingItem = GetItem(item);
				if (existingItem != null)
				{
					Graphic graphic = GetGraphic(item);
					if (graphic != null)
					{
						graphic.IsVisible = visible;
					}

				}
			}
		}
	}
}
