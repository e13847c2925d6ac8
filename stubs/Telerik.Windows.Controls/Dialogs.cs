// Stand-in for Telerik UI for WPF: the parameters and result of the predefined RadWindow dialogs.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls;

public class DialogParameters
{
    public object Header { get; set; }
    public object Content { get; set; }
    public ContentControl Owner { get; set; }
    public WindowStartupLocation DialogStartupLocation { get; set; }
    public EventHandler<WindowClosedEventArgs> Closed { get; set; }
    public object OkButtonContent { get; set; }
    public object CancelButtonContent { get; set; }
    public object IconContent { get; set; }
    public string DefaultPromptResultValue { get; set; }
}

public class WindowClosedEventArgs : EventArgs
{
    public bool? DialogResult { get; set; }
    public string PromptResult { get; set; }
}
