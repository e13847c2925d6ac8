using System;
using System.Collections.Generic;
using System.Linq;

namespace WELNEVEL.Commons.EsriUtils.PointDataCollections
{
	/// <summary>
	/// Count and Items are never assigned, so Count stays 0 and Items stays null; Add, Remove,
	/// Clear and the queries throw on a null list.
	/// </summary>
	public class EmptyMapCollection<T> : IMapCollection<T>
		where T : System.ComponentModel.INotifyPropertyChanged
	{
		#region Public Properties

		public int Count { get; }
		public List<T> Items { get; }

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
