// Stand-in for the Esri ArcGIS Maps SDK WPF Toolkit: the controls XAML names; nothing is drawn.
using System.Windows.Controls;

namespace Esri.ArcGISRuntime.Toolkit.UI.Controls;

public partial class Compass : Control
{
}

public partial class Legend : Control
{
}

public partial class PopupViewer : Control
{
}

public partial class ScaleLine : Control
{
}
