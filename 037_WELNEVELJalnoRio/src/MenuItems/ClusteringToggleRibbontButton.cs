/*
 * Defines a ribbon toggle for clustering: a large toggle that starts checked, with a localized
 * caption, a title-only screen tip and key tip "L", registered in the incident actions group of
 * the home tab.
 */
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.JalnoRio.MenuItems;

public class ClusteringToggleRibbontButton : MenuControl
{
    public override System.Windows.FrameworkElement GetRegistrationControl() =>
        new RadRibbonToggleButton
        {
            Content = Properties.Resources.ClusteringToggleRibbontButton_Content,
            SmallImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"/WELNEVEL.OrGISPlugin;component/Images/cluster16.png", System.UriKind.Relative)),
            LargeImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"/WELNEVEL.OrGISPlugin;component/Images/cluster32.png", System.UriKind.Relative)),
            Size = ButtonSize.Large,
            IsChecked = true
        }.SetScreenTip(
         Properties.Resources.ClusteringToggleRibbontButton_ScreenTip_Title)
        .SetKeyTip("L");

    /// <summary>
    /// Index 20 is the position within "HomeRibbonTab/IncidentActionsRibbonGroup/".
    /// </summary>
    public override GisCore.WindowComponents.MenuControlRegistration GetRegistration() => new()
    {
        Path = @$"{nameof(HomeRibbonTab)}/IncidentActionsRibbonGroup/",
        Index = 20,
        MenuType = GisCore.WindowComponents.MenuControlType.Button

    };
}
