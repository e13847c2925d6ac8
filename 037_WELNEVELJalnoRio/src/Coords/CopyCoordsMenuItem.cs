/*
 * Registers a context-menu entry with an empty path and index 99 and builds it as a plain MenuItem
 * with a header and no command; CoordsViewModel.InitializedControls later attaches the
 * copy-coordinates command.
 */
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.JalnoRio.Coords
{
    public class CopyCoordsMenuItem : MenuControl
    {
        public override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration()
            {
                Path = "",
                MenuType = MenuControlType.ContextMenu,
                Index = 99
            };
        }

        public override FrameworkElement GetRegistrationControl()
        {
            var menuItem = new MenuItem();
            menuItem.Header = "Kopírovat souřadnice";
            return menuItem;
        }
        
    }
}
