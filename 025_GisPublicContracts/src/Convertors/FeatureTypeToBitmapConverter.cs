/*
 * Picks a map icon for a bound feature: the first value of a multi-binding is read as a Feature,
 * its FeatureType chooses a base image name, selection adds an "_s" suffix, and the result is a
 * BitmapImage loaded from the Images folder of the GisPublicContracts assembly.
 */
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace GisPublicContracts.Convertors
{
    [ValueConversion(typeof(FeatureTypes), typeof(BitmapImage))]
    class FeatureTypeToBitmapConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the first bound value is read; if it is null or not a Feature, the converter
            // returns null.
            var feature = value[0] as Feature;
            if (feature == null)
                return null;

            string iconName;
            switch (feature.FeatureType)
            {
                case FeatureTypes.RuianStavebniObjekt:
                    iconName = "adresa";
                    break;
                case FeatureTypes.Objekt:
                    iconName = "objekt";
                    break;
                case FeatureTypes.RuianObec:
                case FeatureTypes.RuianCastObce:
                case FeatureTypes.RuianZsj:
                    iconName = "sidlo";
                    break;
                case FeatureTypes.Superusek:
                case FeatureTypes.RuianUlice:
                    iconName = "linie";
                    break;
                // Any FeatureType not listed above falls back to the "default" image.
                default:
                    iconName = "default";
                    break;
            }
            // A selected feature uses the same base name plus "_s", so a selected Objekt loads
            // objekt_s.png instead of objekt.png.
            if (feature.IsSelected)
                iconName += "_s";

            // Every base name, with and without the suffix, needs a matching PNG resource under
            // Images in the GisPublicContracts assembly.
            return new BitmapImage(new Uri($"/GisPublicContracts;component/Images/{iconName}.png", UriKind.Relative));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
