/*
 * Defines a large ribbon button for quickly switching the base map, registered at index 3 in the
 * home tab's map group. Its caption and screen tip are Czech literals rather than Resources
 * entries, so they do not follow the resource-based localization the other buttons use.
 */
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.JalnoRio.Properties;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.JalnoRio.MenuItems;

public class FastSwitchMapRibbonButton : MenuControl
{
    public override System.Windows.FrameworkElement GetRegistrationControl() => new RadRibbonButton
    {
        Text = "Přepnutí podkladu",
        Size = ButtonSize.Large,                
        LargeImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"/WELNEVEL.JalnoRio;component/Images/switchMap32.png", System.UriKind.Relative))
    }.SetScreenTip(
        "Rychlé přepnutí mapy",
        "Rychlé přepnutí mezi vybranými mapovými podklady.\nZkratka: CTRL + TAB"
    ).SetKeyTip("P");

    public override MenuControlRegistration GetRegistration() => new()
    {
        Path = $@"{nameof(HomeRibbonTab)}/MapRibbonGroup/",
        Index = 3,
        MenuType = MenuControlType.Button
    };
}
