// Stand-in for the Esri ArcGIS Maps SDK WPF Toolkit: the controls XAML names; nothing is drawn.
using System.Windows.Controls;

namespace Esri.ArcGISRuntime.Toolkit.UI.Controls;

public class Compass : Control
{
}

public class Legend : Control
{
}

public class PopupViewer : Control
{
}

public class ScaleLine : Control
{
}
