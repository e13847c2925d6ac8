/*
 * Registers the visible "Editace" ribbon group under the home ribbon tab at index 89. Its icon is
 * a 16-pixel image from the plugin assembly's resources.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.AgrEditPlugin.Buttons;

public class AgrEditGroup : MenuControl
{
    public override FrameworkElement GetRegistrationControl()
    {
        RadRibbonGroup control = new RadRibbonGroup();
        // The name is the class name, "AgrEditGroup".
        control.Name = GetType().Name;
        control.Header = "Editace";
        control.Visibility = Visibility.Visible;
        // The relative component URI needs the image built as a resource at this path.
        control.Icon = new BitmapImage(new Uri("/WELNEVEL.AgrEditPlugin;component/Images/edit16.png", UriKind.Relative));

        return control;
    }

    public override MenuControlRegistration GetRegistration()
    {
        return new MenuControlRegistration
        {
            Index = 89,
            MenuType = MenuControlType.Group,
            Path = "HomeRibbonTab/"
        };
    }
}
