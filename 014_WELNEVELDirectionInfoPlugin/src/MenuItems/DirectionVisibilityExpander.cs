/*
 * Supplies a menu entry of expander type. GetRegistrationControl builds a Telerik RadExpander with
 * a fixed header, font size 16 and margins. GetRegistration places the entry at index 3 with an
 * empty menu path.
 */
using System.Windows;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls;

namespace WELNEVEL.DirectionInfoPlugin.MenuItems
{
    public class DirectionVisibilityExpander : MenuControl
    {
        public override FrameworkElement GetRegistrationControl()
        {
            return new RadExpander()
            {
                Header = "Směry",
                FontSize = 16,
                Margin = new Thickness(0,4,4,0)
            };
            
        }

        public override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration()
            {
                Path = string.Empty,
                Index = 3, //jak vysoko se zobrazí
                MenuType = MenuControlType.Expander
            };
        }
    }
}
