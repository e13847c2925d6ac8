/*
 * Picks a small icon for a layer-type value in a WPF binding. The value's string form is compared
 * exactly, case-sensitively, against two layer labels. Anything else, including null, gets a
 * generic layer image.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace WELNEVEL.AdminCatalogPlugin.Converters
{
    public class FeatureOrRastrLayerConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var path = string.Empty;
            if (value != null && value.ToString().Equals("Raster Layer"))
            {
                path = "/WELNEVEL.AdminCatalogPlugin;component/Images/rasterlayer16.png";
            }
            else if (value != null && value.ToString().Equals("Feature Layer"))
            {
                path = "/WELNEVEL.AdminCatalogPlugin;component/Images/featurelayer16.png";
            }
            else
            {
                path = "/WELNEVEL.AdminCatalogPlugin;component/Images/layer.png";
            }
            // The path uses the "/Assembly;component/..." form and is relative, so the image comes
            // from this plugin assembly's resources. A new BitmapImage is created on every call.
            return new BitmapImage(new Uri(path,UriKind.Relative));
        }

        /// <summary>
        /// Conversion runs one way only; a type label is never rebuilt from an image.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
