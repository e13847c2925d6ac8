// Stand-in for Telerik UI for WPF: context menus, the Click of menu items with Telerik's routed-event arguments, and the ribbon split button.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Telerik.Windows
{
    public class RadRoutedEventArgs : RoutedEventArgs
    {
        public RadRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }
    }

    public delegate void RadRoutedEventHandler(object sender, RadRoutedEventArgs e);
}

namespace Telerik.Windows.Controls
{
    public class RadContextMenu : ContextMenu
    {
        // Attached: sets the element's WPF context menu.
        public static readonly DependencyProperty ContextMenuProperty = DependencyProperty.RegisterAttached("ContextMenu",
            typeof(RadContextMenu), typeof(RadContextMenu),
            new PropertyMetadata((d, e) => { if (d is FrameworkElement element) element.ContextMenu = e.NewValue as ContextMenu; }));

        public static RadContextMenu GetContextMenu(DependencyObject element) => (RadContextMenu)element.GetValue(ContextMenuProperty);

        public static void SetContextMenu(DependencyObject element, RadContextMenu value) => element.SetValue(ContextMenuProperty, value);
    }

    public partial class RadMenuItem
    {
        public static new readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble,
            typeof(RadRoutedEventHandler), typeof(RadMenuItem));

        public new event RadRoutedEventHandler Click { add => AddHandler(ClickEvent, value); remove => RemoveHandler(ClickEvent, value); }

        protected override void OnClick()
        {
            base.OnClick();
            RaiseEvent(new RadRoutedEventArgs(ClickEvent, this));
        }
    }

    public enum DropDownButtonPosition { Bottom, Right }

    // The main part runs Command; the arrow beside the text opens DropDownContent in a popup.
    public class RadRibbonSplitButton : RadRibbonButton
    {
        private readonly ContentPresenter _dropDown = new();

        public RadRibbonSplitButton()
        {
            var popup = new Popup { PlacementTarget = this, StaysOpen = false, Child = new Border { Background = SystemColors.MenuBrush, Child = _dropDown } };
            var arrow = new Button { Content = "▾", Padding = new Thickness(2, 0, 2, 0) };
            arrow.Click += (s, e) => popup.IsOpen = true;
            ((Panel)Content).Children.Add(arrow);
        }

        /// <summary>
        /// This only keeps its value. The arrow is always added after the button's content,
        /// whichever position is set.
        /// </summary>
        public DropDownButtonPosition DropDownButtonPosition { get; set; }

        public object DropDownContent { get => _dropDown.Content; set => _dropDown.Content = value; }
    }
}
