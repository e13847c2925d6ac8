// Stand-in for Telerik UI for WPF: the short forms of RadWindow's predefined prompt and its close permission.
namespace Telerik.Windows.Controls;

public partial class RadWindow
{
    public bool CanClose { get; set; } = true;

    public static void Prompt(object content, EventHandler<WindowClosedEventArgs> closed, string defaultPromptResult = null) =>
        Prompt(new DialogParameters { Content = content, Closed = closed, DefaultPromptResultValue = defaultPromptResult });
}
