// Stand-in for the Esri ArcGIS Maps SDK WPF Toolkit: the compass and scale line keep the view and scale they are bound to; nothing is drawn.
using System.Windows;
using Esri.ArcGISRuntime.UI.Controls;

namespace Esri.ArcGISRuntime.Toolkit.UI.Controls;

public partial class Compass
{
    public static readonly DependencyProperty GeoViewProperty = DependencyProperty.Register(nameof(GeoView), typeof(GeoView), typeof(Compass));

    public GeoView GeoView { get => (GeoView)GetValue(GeoViewProperty); set => SetValue(GeoViewProperty, value); }
    public bool AutoHide { get; set; }
}

public partial class ScaleLine
{
    public static readonly DependencyProperty GeoViewProperty = DependencyProperty.Register(nameof(GeoView), typeof(GeoView), typeof(ScaleLine));
    public static readonly DependencyProperty MapViewProperty = DependencyProperty.Register(nameof(MapView), typeof(MapView), typeof(ScaleLine));
    public static readonly DependencyProperty MapScaleProperty = DependencyProperty.Register(nameof(MapScale), typeof(double), typeof(ScaleLine));

    public GeoView GeoView { get => (GeoView)GetValue(GeoViewProperty); set => SetValue(GeoViewProperty, value); }
    public MapView MapView { get => (MapView)GetValue(MapViewProperty); set => SetValue(MapViewProperty, value); }
    public double MapScale { get => (double)GetValue(MapScaleProperty); set => SetValue(MapScaleProperty, value); }
}
