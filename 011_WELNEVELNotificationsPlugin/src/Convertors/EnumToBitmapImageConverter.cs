/*
 * Turns a notification type into an icon image for one-way WPF data binding. Convert maps the
 * bound value to a resource path through GetIconUri and loads it as a BitmapImage, while
 * ConvertBack throws.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using WELNEVEL.GisCore.PluginInterfaces;

namespace WELNEVEL.NotificationsPlugin.Convertors
{
    [ValueConversion(typeof(Enum), typeof(BitmapImage))]
    public class EnumToBitmapImageConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value or one that is not a NotificationTypeEnum becomes
            // default(NotificationTypeEnum) and is then mapped like any other value.
            NotificationTypeEnum notificationType = value as NotificationTypeEnum? ?? default(NotificationTypeEnum);

            string iconUri = GetIconUri(notificationType);
            
            return new BitmapImage(new Uri(iconUri, UriKind.Relative));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A two-way binding that writes back through this converter would throw here.
            throw new NotImplementedException();
        }

        private static String GetIconUri(NotificationTypeEnum notificationType)
        {
            switch (notificationType)
            {
                case NotificationTypeEnum.Warning: return @"/WELNEVEL.NotificationsPlugin;component/Images/warning16.png";
                case NotificationTypeEnum.Error: return @"/WELNEVEL.NotificationsPlugin;component/Images/error16.png";
            }

            // Every value other than Warning and Error gets the info icon.
            return @"/WELNEVEL.NotificationsPlugin;component/Images/info16.png";
        }

        #endregion
    }
}
