// Stand-in for the Esri ArcGIS Maps SDK WPF Toolkit: the legend keeps the view it is bound to; nothing is drawn.
using System.Windows;
using Esri.ArcGISRuntime.UI.Controls;

namespace Esri.ArcGISRuntime.Toolkit.UI.Controls;

public partial class Legend
{
    public static readonly DependencyProperty GeoViewProperty = DependencyProperty.Register(nameof(GeoView), typeof(GeoView), typeof(Legend));

    public GeoView GeoView { get => (GeoView)GetValue(GeoViewProperty); set => SetValue(GeoViewProperty, value); }
}
