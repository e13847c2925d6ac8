/*
 * Supplies a wrap panel with two small toggle buttons, one for incident labels and one for
 * proximity circles, placed at index 2 of the incident actions group. Both buttons are kept in
 * public properties so other code can read or watch their checked state.
 */
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls.RibbonView;
using Telerik.Windows.Controls;
using KeyTipService = Telerik.Windows.Controls.RibbonView.KeyTipService;

namespace WELNEVEL.OrGISPlugin.MenuItems.IncidentActionsGroup;

public class VisibilityIncidentFeaturesWrapPanel : MenuControl
{
    /// <summary>
    /// Both properties are null until GetRegistrationControl runs. Each call replaces them with new
    /// buttons, so references taken earlier no longer point to the panel being returned.
    /// </summary>
    public RadRibbonToggleButton ShowIncidentLabelsCheckBox { get; private set; }
    public RadRibbonToggleButton ShowProximityCheckBox { get; private set; }

    public override FrameworkElement GetRegistrationControl()
    {
        // Like the incident group, the panel is named after the class, and its Height is fixed at
        // 80.
        var panel = new RadOrderedWrapPanel()
        {
            Name = this.GetType().Name,
            VerticalAlignment = VerticalAlignment.Top,
            Height = 80
        };

        var labels = new RadRibbonToggleButton()
        {
            Content = "Popisky událostí",
            ToolTip = "Zobrazit popisky událostí",
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/labels16.png", UriKind.Relative)),
            Size = ButtonSize.Small
        };
        this.ShowIncidentLabelsCheckBox = labels;
        panel.Children.Add(this.ShowIncidentLabelsCheckBox);
        KeyTipService.SetAccessText(this.ShowIncidentLabelsCheckBox, "Y");

        var proximity = new RadRibbonToggleButton()
        {
            Content = "Kružnice", 
            ToolTip = "Zobrazit kružnice kolem události",
            SmallImage = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/ProximityCircle.png", UriKind.Relative)),
            Size = ButtonSize.Small
        };
        this.ShowProximityCheckBox = proximity;
        panel.Children.Add(this.ShowProximityCheckBox);
        KeyTipService.SetAccessText(this.ShowProximityCheckBox, "X");

        return panel;
    }

    public override MenuControlRegistration GetRegistration()
    {
        return new()
        {
            Path = "HomeRibbonTab/IncidentActionsRibbonGroup/",
            Index = 2,
            MenuType = MenuControlType.RibbonTabGroup
        };
    }
}
