/*
 * Reads a value along a dot-separated property path, such as "Location.X", one public property at
 * a time; a missing property or a null link gives "", and a null path gives null.
 */
namespace WELNEVEL.Commons.EsriUtils.PointDataCollections
{
	public static class ReflectionExtensions
	{
		public static string GetPropertyValue(this object item, string propertyName)
		{
			if (propertyName == null)
			{
				return null;
			}

			var parts = propertyName.Split('.');
			object o = item;
			foreach (var part in parts)
			{
				var type = o?.GetType();
				var info = type?.GetProperty(part);
				var propertyValue = info?.GetValue(o, null);
				o = propertyValue;
			}
			return o?.ToString() ?? "";
		}
	}
}
