using System;
using System.Globalization;
using System.Windows.Data;
using MapToolEnum = WELNEVEL.OrGISPlugin.Model.OrModel.MapToolEnum;

namespace WELNEVEL.OrGISPlugin;

/// <summary>
/// True while the given map tool is active (the tool of the class, else the converter parameter);
/// checking selects that tool, unchecking selects None.
/// </summary>
[ValueConversion(sourceType: typeof(MapToolEnum), targetType: typeof(bool))]
public abstract class MapToolToBoolConverter(MapToolEnum? tool) : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return (MapToolEnum)value == (tool ?? (MapToolEnum)parameter);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is true ? tool ?? (MapToolEnum)parameter : MapToolEnum.None;
    }
}

public class MapToolToIsSelectIncidentBoolConverter() : MapToolToBoolConverter(MapToolEnum.IncidentSelect);

public class MapToolToIsMoveIncidentBoolConverter() : MapToolToBoolConverter(MapToolEnum.IncidentMove);

public class MapToolToNewMapFeatureFromMapBoolConverter() : MapToolToBoolConverter(MapToolEnum.NewFeatureFromMap);

public class MapToolToIsMoveIkisObjektBoolConverter() : MapToolToBoolConverter(MapToolEnum.ObjektMove);

public class MapToolToIsNewTermActionBoolConverter() : MapToolToBoolConverter(MapToolEnum.TermActionAdd);

public class MapToolToIsMoveTermActionBoolConverter() : MapToolToBoolConverter(MapToolEnum.TermActionMove);

public class MapToolToIsMoveFireUnitBoolConverter() : MapToolToBoolConverter(MapToolEnum.FireUnitMove);

public class MapToolToIsMoveZpvBoolConverter() : MapToolToBoolConverter(MapToolEnum.ZpvMove);

/// <summary>
/// The siren selection buttons each pass their own tool as the converter parameter.
/// </summary>
public class MapToolToSelectSirenBoolConverter() : MapToolToBoolConverter(null);
