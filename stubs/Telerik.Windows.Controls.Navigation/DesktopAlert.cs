// Stand-in for Telerik UI for WPF: desktop alerts, shown as small borderless topmost windows stacked in a corner of the work area.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Telerik.Windows.Controls;

public enum AlertScreenPosition { BottomRight }

public class RadDesktopAlert : HeaderedContentControl
{
    public object Icon { get; set; }
    public double IconColumnWidth { get; set; }
    public Thickness IconMargin { get; set; }
    public ICommand Command { get; set; }
    public object CommandParameter { get; set; }
    public int ShowDuration { get; set; } = 5000;
    public bool CanAutoClose { get; set; } = true;
}

public class RadDesktopAlertManager(AlertScreenPosition position, int maxAlerts)
{
    private readonly List<Window> _shown = new();

    // The alert's window closes on a click (after running Command) or, when CanAutoClose, after ShowDuration ms.
    public void ShowAlert(RadDesktopAlert alert, bool useAnimation)
    {
        while (_shown.Count >= maxAlerts) _shown[0].Close();
        var icon = new ContentPresenter { Content = alert.Icon, Width = alert.IconColumnWidth, Margin = alert.IconMargin, VerticalAlignment = VerticalAlignment.Top };
        DockPanel.SetDock(icon, Dock.Left);
        var header = new TextBlock { Text = alert.Header?.ToString(), FontWeight = FontWeights.Bold, Foreground = Brushes.White };
        DockPanel.SetDock(header, Dock.Top);
        var body = new TextBlock { Text = alert.Content?.ToString(), TextWrapping = TextWrapping.Wrap, Foreground = Brushes.White };
        var window = new Window
        {
            WindowStyle = WindowStyle.None, ResizeMode = ResizeMode.NoResize, ShowInTaskbar = false, Topmost = true, ShowActivated = false,
            Width = 320, SizeToContent = SizeToContent.Height, Background = alert.Background,
            Content = new DockPanel { Margin = new Thickness(8), Children = { icon, header, body } }
        };
        window.MouseLeftButtonUp += (s, e) =>
        {
            if (alert.Command?.CanExecute(alert.CommandParameter) == true) alert.Command.Execute(alert.CommandParameter);
            window.Close();
        };
        window.Closed += (s, e) => { _shown.Remove(window); Arrange(); };
        _shown.Add(window);
        window.Show();
        Arrange();
        if (alert.CanAutoClose)
        {
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(alert.ShowDuration) };
            timer.Tick += (s, e) => { timer.Stop(); window.Close(); };
            timer.Start();
        }
    }

    private void Arrange()
    {
        var bottom = SystemParameters.WorkArea.Bottom;
        for (var i = _shown.Count - 1; i >= 0; i--)
        {
            var window = _shown[i];
            bottom -= window.ActualHeight + 4;
            window.Left = SystemParameters.WorkArea.Right - window.Width - 4;
            window.Top = bottom;
        }
    }
}
