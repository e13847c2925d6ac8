using System;
using System.Collections.Generic;
using System.Linq;

namespace WELNEVEL.Commons.EsriUtils.PointDataCollections
{
	/// <summary>
	/// A plain list of items that draws nothing on the map (a loader can fill it off the map).
	/// </summary>
	public class EmptyMapCollection<T> : IMapCollection<T>
		where T : System.ComponentModel.INotifyPropertyChanged
	{
		#region Public Properties

		public int Count => Items.Count;
		public List<T> Items { get; } = new();

		#endregion Public Properties

		#region Public Methods

		public void Add(T item)
		{
			Items.Add(item);
		}

		public void Clear()
		{
			Items.Clear();
		}

		public T FirstOrDefault(Func<T, bool> func)
		{
			return Items.FirstOrDefault(func);
		}

		public T FirstOrDefault()
		{
			return Items.FirstOrDefault();
		}

		public void Remove(T item)
		{
			Items.Remove(item);
		}

		public void Update(T item)
		{
			// Update is not supported by this collection.
			throw new NotImplementedException();
		}

		public IEnumerable<T> Where(Func<T, bool> func)
		{
			return Items.Where(func);
		}

		public bool Any()
		{
			return Items.Any();
		}

		#endregion Public Methods
	}
}
