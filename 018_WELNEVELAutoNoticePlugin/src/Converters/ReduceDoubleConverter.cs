/*
 * Subtracts the integer parameter from a double value and rounds to a whole number, for example
 * 250.6 with "20" gives 231. A null value or parameter gives null.
 */
using System;
using System.Windows.Data;

namespace WELNEVEL.AutoNoticePlugin.Converters;

public class ReduceDoubleConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		if (value != null && parameter != null)
		{
			return Math.Round((double)value - int.Parse(parameter.ToString()), 0);
		}

		return null;
	}

	public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		return null;
	}
}
