/*
 * Turns a layer or service type into an icon for WPF bindings: a few type names map to fixed
 * images, null and GlobeServer get the default server image, and any other value names a PNG in
 * the layers image folder.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace WELNEVEL.CatalogModel.Converters;

public class LayerTypeToBitmapImageConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null)
        {
            return new BitmapImage(
                new Uri("/WELNEVEL.LayersManagerPlugin;component/Images/Layers/DefaultServer.png",
                    UriKind.Relative));
        }

        string path;

        // Comparisons use the value's ToString and are ordinal and case-sensitive.
        if (value.ToString().Equals("GeometryServer"))
        {
            path = "/WELNEVEL.AdminCatalogPlugin;component/Images/gears16.png";
        }
        else if (value.ToString().Equals("GPServer"))
        {
            path = "/WELNEVEL.AdminCatalogPlugin;component/Images/GPServer.png";
        }
        else if (value.ToString().Equals("GeocodeServer"))
        {
            path = "/WELNEVEL.AdminCatalogPlugin;component/Images/locator16.png";
        }
        else if (value.ToString().Equals("NAServer"))
        {
            path = "/WELNEVEL.AdminCatalogPlugin;component/Images/NAServer16.png";
        }
        else if (value.ToString().Equals("ImageServer"))
        {
            path = "/WELNEVEL.LayersManagerPlugin;component/Images/Layers/ImageServer.png";
        }
        else if (value.ToString().Equals("GlobeServer"))
        {
            path = "/WELNEVEL.LayersManagerPlugin;component/Images/Layers/DefaultServer.png";
        }
        else
        {
            // For MapServer, for example, the path ends in Images/Layers/MapServer.png.
            path = $"/WELNEVEL.LayersManagerPlugin;component/Images/Layers/{value}.png";
        }

        return new BitmapImage(new Uri(path, UriKind.Relative));
    }


    /// <summary>
    /// Works one way only: converting back always returns null.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return null;
    }
}
