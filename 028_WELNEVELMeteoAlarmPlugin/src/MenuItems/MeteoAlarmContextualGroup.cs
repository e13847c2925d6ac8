/*
 * Registers a ribbon contextual group for the plugin: the registration control is an orange-red
 * group named after this class, and the registration places it at index 0 as a contextual group
 * with an empty path.
 */
using Telerik.Windows.Controls;
using System.Windows.Media;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.MeteoAlarmPlugin.MenuItems
{
    public class MeteoAlarmContextualGroup : MenuControl
    {
        public override System.Windows.FrameworkElement GetRegistrationControl()
        {
            // The Name comes from the runtime type, so a subclass would register under its own
            // name; the first tab is not selected when the group activates.
            return new RadRibbonContextualGroup() { Name = this.GetType().Name, Header = "Výstrahy", Color = Brushes.OrangeRed, SelectFirstTabOnActivation = false};
        }

        public override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration() { Index = 0, MenuType = MenuControlType.CONTEXTUAL_GROUP_MENU, Path = string.Empty };  
        }
    }
}
