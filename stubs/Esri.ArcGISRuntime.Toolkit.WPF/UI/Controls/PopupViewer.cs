// Stand-in for the Esri ArcGIS Maps SDK WPF Toolkit: the popup viewer keeps the popup it is given; nothing is drawn.
using System.Windows;
using Esri.ArcGISRuntime.Mapping.Popups;

namespace Esri.ArcGISRuntime.Toolkit.UI.Controls;

public partial class PopupViewer
{
    public static readonly DependencyProperty PopupProperty =
        DependencyProperty.Register(nameof(Popup), typeof(Popup), typeof(PopupViewer));

    public Popup Popup { get => (Popup)GetValue(PopupProperty); set => SetValue(PopupProperty, value); }
}
