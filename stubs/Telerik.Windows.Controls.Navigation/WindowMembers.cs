// Stand-in for Telerik UI for WPF: what RadWindow adds to a Window (an owner given as any control, Closed with the dialog result, the state-change hook) and its interop helper.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public partial class RadWindow
    {
        // Kept only: a WPF window cannot drop its maximize button and stay resizable.
        public bool HideMaximizeButton { get; set; }

        // The owner is the window that holds the given control.
        public new ContentControl Owner
        {
            get => base.Owner;
            set => base.Owner = value as Window ?? (value != null ? GetWindow(value) : null);
        }

        public new event EventHandler<WindowClosedEventArgs> Closed;

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            Closed?.Invoke(this, new WindowClosedEventArgs { DialogResult = DialogResult });
        }

        protected override void OnStateChanged(EventArgs e)
        {
            base.OnStateChanged(e);
            OnWindowStateChanged(e);
        }

        protected virtual void OnWindowStateChanged(EventArgs args) { }
    }
}

namespace Telerik.Windows.Controls.Navigation
{
    public static class RadWindowInteropHelper
    {
        public static void SetAllowTransparency(RadWindow window, bool value) => window.AllowsTransparency = value;
    }
}
