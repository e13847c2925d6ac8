/*
 * Maps a bound value to Visibility: null collapses the element and any other value shows it;
 * converting back always yields null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace WELNEVEL.AutoNoticePlugin.Converters;

public class NullToVisibilityConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		return value == null ? Visibility.Collapsed : Visibility.Visible;
	}

	public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		return null;
	}
}
