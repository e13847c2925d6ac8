/*
 * Maps a value to 160 when its text parses as true, and to 56 otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WELNEVEL.MapBookmarksPlugin.Converters
{
	public class BoolToIntConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			bool val = false;
			// Null input, or text that TryParse rejects such as "yes", leaves val false.
			if (value != null)
				bool.TryParse(value.ToString(), out val);

			return val ? 160 : 56;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
