/*
 * Code-behind for a user control bound to a DirectionInfoViewModel. The view model becomes the
 * DataContext for the XAML bindings, a palette font larger than 12 widens a layout resource, and
 * the center button runs the view model's throttled extent handler.
 */
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.DirectionInfoPlugin.Models;
using Telerik.Windows.Controls.Data.PropertyGrid;
using static Telerik.Windows.Controls.Windows8Palette;

namespace WELNEVEL.DirectionInfoPlugin.Graphics
{
    /// <summary>
    /// Interaction logic for ListBoxControl.xaml
    /// </summary>
    public partial class ListBoxControl : UserControl
    {
        private DirectionInfoViewModel _directionInfoViewModel;

        public ListBoxControl(DirectionInfoViewModel directionInfoViewModel)
        {
            InitializeComponent();
            DataContext =  directionInfoViewModel;
            _directionInfoViewModel = directionInfoViewModel;
            // This runs after InitializeComponent, so 150.0 replaces whatever the loaded XAML
            // holds under WidthValue. At font size 12 or below, the XAML value stays.
            if (Palette.FontSize > 12)
            {
                Resources["WidthValue"] = 150.0;
            }
        }

        private void CenterButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Both null-conditional steps make the click a no-op when the view model or its
            // delegate is missing.
            _directionInfoViewModel?.ExtentChangedThrottleTimer?.Invoke();
        }
    }
}
