// Stand-in for Telerik UI for WPF: the animation switch; the stand-in controls do not animate, so it only keeps its value.
namespace Telerik.Windows.Controls.Animation;

public static partial class AnimationManager
{
    public static bool IsGlobalAnimationEnabled { get; set; } = true;
}
