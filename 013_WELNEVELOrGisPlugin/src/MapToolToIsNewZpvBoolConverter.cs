/*
 * Two-way WPF converter between the map tool and a flag that is true only for ZpvAdd. Setting the
 * flag selects ZpvAdd; clearing it, or passing a non-bool, gives None.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WELNEVEL.OrGISPlugin;

[ValueConversion(sourceType: typeof(Model.OrModel.MapToolEnum), targetType: typeof(bool) )] 
public class MapToolToIsNewZpvBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The unboxing cast throws when value is null or not a MapToolEnum.
        return (Model.OrModel.MapToolEnum) value == Model.OrModel.MapToolEnum.ZpvAdd;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is bool b ? b ? Model.OrModel.MapToolEnum.ZpvAdd : Model.OrModel.MapToolEnum.None : Model.OrModel.MapToolEnum.None;
    }
}
