using System.Windows;

namespace WELNEVEL.ENOutagesPlugin.Styles;

public partial class Base : ResourceDictionary
{
}
