/*
 * Shows the element only when the bound value matches the parameter text: "null" for a null value,
 * or "true" or "false" for a boolean. Any other combination collapses it, and converting back
 * yields null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace WELNEVEL.AutoNoticePlugin.Converters;

public class NullableBooleanToVisibility : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		if (value == null && parameter?.ToString() == "null")
		{
			return Visibility.Visible;
		}

		// A non-null value is cast to bool, so the bound value must be a boolean.
		if (value != null && (bool)value && parameter?.ToString() == "true")
		{
			return Visibility.Visible;
		}

		if (value != null && !(bool)value && parameter?.ToString() == "false")
		{
			return Visibility.Visible;
		}

		return Visibility.Collapsed;
	}

	public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		return null;
	}
}
