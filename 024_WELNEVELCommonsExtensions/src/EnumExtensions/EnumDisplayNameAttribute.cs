/*
 * Marks an enum field with one display name, which EnumTypeConverter reads.
 */
namespace WELNEVEL.Commons.Extensions.EnumExtensions;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class EnumDisplayNameAttribute(string displayName) : Attribute
{
  public string DisplayName
  {
    get; set;
  } = displayName;
}
