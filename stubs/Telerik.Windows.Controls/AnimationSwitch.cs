// Stand-in for Telerik UI for WPF: the per-control animation switch; the stand-in controls do not animate, so it only keeps its value.
using System.Windows;

namespace Telerik.Windows.Controls.Animation;

public static partial class AnimationManager
{
    public static readonly DependencyProperty IsAnimationEnabledProperty = DependencyProperty.RegisterAttached("IsAnimationEnabled",
        typeof(bool), typeof(AnimationManager), new PropertyMetadata(true));

    public static bool GetIsAnimationEnabled(DependencyObject element) => (bool)element.GetValue(IsAnimationEnabledProperty);

    public static void SetIsAnimationEnabled(DependencyObject element, bool value) => element.SetValue(IsAnimationEnabledProperty, value);
}
