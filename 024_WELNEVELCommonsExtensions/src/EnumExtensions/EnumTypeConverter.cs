/*
 * Converts enum values to strings for component-model type conversion and prefers an
 * EnumDisplayNameAttribute on the field over the field name. ConvertTo sends string conversions of
 * enum values to GetDisplayName and leaves every other conversion to EnumConverter.
 */
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace WELNEVEL.Commons.Extensions.EnumExtensions;

public class EnumTypeConverter(Type enumType) : EnumConverter(enumType)
{
  public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type? destinationType)
  {
    if (destinationType == typeof(string) && value != null && value.GetType().IsEnum)
    {
      return GetDisplayName(value);
    }

    return base.ConvertTo(context, culture, value, destinationType);
  }

  public static string GetDisplayName(object enumValue)
  {
    var type = enumValue.GetType();

    if (!type.IsEnum)
    {
      return enumValue.ToString() ?? string.Empty;
    }

    // Combined flag values and undefined numbers format to text such as "A, B" or "5", which
    // matches no field, so fi is null and that text is returned.
    var fi = type.GetField(enumValue.ToString() ?? string.Empty);
    if (fi == null)
    {
      return enumValue.ToString() ?? string.Empty;
    }
    var attributes = fi.GetCustomAttributes(typeof(EnumDisplayNameAttribute), false).FirstOrDefault() as EnumDisplayNameAttribute;
    if (attributes != null)
    {
      return attributes.DisplayName;
    }

    return Enum.GetName(type, enumValue) ?? string.Empty;
  }
}
