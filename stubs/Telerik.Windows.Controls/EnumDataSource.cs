// Stand-in for Telerik UI for WPF: the members of an enum as items for a combo box, named by their Description.
using System.ComponentModel;
using System.Reflection;

namespace Telerik.Windows.Data;

public class EnumMemberViewModel(object value, string displayName)
{
    public object Value { get; } = value;
    public string DisplayName { get; } = displayName;
}

public static class EnumDataSource
{
    public static IEnumerable<EnumMemberViewModel> FromType<T>() where T : struct, Enum =>
        Enum.GetValues<T>().Select(v => new EnumMemberViewModel(v,
            typeof(T).GetField(v.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? v.ToString())).ToList();
}
