/*
 * A WPF user control whose command, content, enabled state, width, margin and visibility are
 * dependency properties registered on this type, so they can be bound and styled from XAML. Each
 * CLR property only wraps GetValue and SetValue on its own registration. Because five of the names
 * match members that UserControl already has, these wrappers hide the inherited ones: code typed
 * as this class reads the new registrations, while code holding a base-type reference reads the
 * inherited properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelerikUtils
{
 public partial class RadButtonWithBusyIndicator : UserControl
 {
 // Dependency Properties
 public static readonly DependencyProperty CommandProperty =
 DependencyProperty.Register("Command", typeof(ICommand), typeof(RadButtonWithBusyIndicator), new PropertyMetadata(null));

 public static readonly DependencyProperty ContentProperty =
 DependencyProperty.Register("Content", typeof(object), typeof(RadButtonWithBusyIndicator), new PropertyMetadata(null));

 public static readonly DependencyProperty IsEnabledProperty =
 DependencyProperty.Register("IsEnabled", typeof(bool), typeof(RadButtonWithBusyIndicator), new PropertyMetadata(true));

 // Dependency Properties for styling options
 public static readonly DependencyProperty WidthProperty =
 DependencyProperty.Register("Width", typeof(double), typeof(RadButtonWithBusyIndicator), new PropertyMetadata(double.NaN));

 /// <summary>
 /// Defaults to a Thickness of zero on all four sides.
 /// </summary>
 public static readonly DependencyProperty MarginProperty =
DependencyProperty.Register("Margin", typeof(Thickness), typeof(RadButtonWithBusyIndicator), new PropertyMetadata(new Thickness(0)));

        /// <summary>
        /// Defaults to Collapsed, so this property reads Collapsed until a value is assigned or
        /// bound.
        /// </summary>
        public static readonly DependencyProperty VisibilityProperty =
DependencyProperty.Register("Visibility", typeof(Visibility), typeof(RadButtonWithBusyIndicator), new PropertyMetadata(Visibility.Collapsed));

        // Properties
        public ICommand Command
 {
get => (ICommand)GetValue(CommandProperty);
 set => SetValue(CommandProperty, value);
 }

 public object Content
 {
 get => GetValue(ContentProperty);
 set => SetValue(ContentProperty, value);
 }

 public bool IsEnabled
 {
 get => (bool)GetValue(IsEnabledProperty);
 set => SetValue(IsEnabledProperty, value);
 }

    /// <summary>
    /// Defaults to double.NaN, the value WPF uses for a width that was never set, until something
    /// assigns it.
    /// </summary>
    public double Width
 {
get => (double)GetValue(WidthProperty);
 set => SetValue(WidthProperty, value);
 }

 public Thickness Margin
 {
get => (Thickness)GetValue(MarginProperty);
 set => SetValue(MarginProperty, value);
 }

 public Visibility Visibility
 {
get => (Visibility)GetValue(VisibilityProperty);
 set => SetValue(VisibilityProperty, value);
 }

 /// <summary>
 /// InitializeComponent loads the control's compiled markup and must run before any named element
 /// from that markup is touched.
 /// </summary>
 public RadButtonWithBusyIndicator()
 {
 InitializeComponent();
 }
}
}
