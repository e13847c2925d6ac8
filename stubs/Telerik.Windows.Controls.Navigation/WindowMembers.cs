// Stand-in for Telerik UI for WPF: what RadWindow adds to a Window (an owner given as any control, Closed with the dialog result, Show() again after closing, the state-change hook) and its interop helper.
using System.ComponentModel;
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

        // A Telerik window can be shown again after it was closed, a WPF window cannot: closing a window
        // shown with Show() hides it and reports it closed. Dialogs (ShowDialog) close as before.
        private bool _hidesOnClose;

        public new void Show()
        {
            _hidesOnClose = true;
            base.Show();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (e.Cancel || !_hidesOnClose)
                return;
            // When the owner or the application closes, the window still closes for real.
            e.Cancel = true;
            if (!IsVisible)
                return;
            Hide();
            Closed?.Invoke(this, new WindowClosedEventArgs { DialogResult = DialogResult });
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if (!_hidesOnClose)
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
