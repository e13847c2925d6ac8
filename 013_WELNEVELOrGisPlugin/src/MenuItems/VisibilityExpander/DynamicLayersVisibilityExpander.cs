/*
 * Builds the left expander that holds the visibility controls for the dynamic layers and registers
 * it as a main left expander at index 1. GetRegistrationControl creates every child control and
 * stores each one in a public property, so other code can attach handlers or read their state.
 * That other code can only use these properties after GetRegistrationControl has run; before that
 * they are null. Each further call builds a new set of controls and replaces the references,
 * leaving the earlier expander's controls unreferenced here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.OrGisPlugin.Graphics;

namespace WELNEVEL.OrGISPlugin.MenuItems.VisibilityExpander;

public class DynamicLayersVisibilityExpander : MenuControl
{
    /// <summary>
    /// This is the only property with a public setter; the others can be assigned only inside this
    /// class.
    /// </summary>
    public TextBlock DynamicLayerHeaderTextBlock { get; set; }
    /// <summary>
    /// The header button whose tooltip says layer display is restricted. No Click handler is
    /// attached here, so any action on it has to be wired up by the code that reads this property.
    /// </summary>
    public RadButton FilterBtn { get; private set; }
    /// <summary>
    /// The two tree views sit above the checkboxes in the content panel, in this order.
    /// </summary>
    public VisibilityTreeView VisibilityTreeView { get; private set; }
    public CampVisibilityTreeView CampVisibilityTreeView { get; private set; }
    /// <summary>
    /// None of the checkboxes sets IsChecked, so each one starts unchecked, which is the WPF
    /// default. No event handlers are attached in this class.
    /// </summary>
    public CheckBox ShowSireneCheckBox { get; private set; }
    public CheckBox ShowVoxSirenCheckBox { get; private set; }
    public CheckBox ShowJPOCheckBox { get; private set; }
    public CheckBox ShowZpvCheckBox { get; private set; }
    public CheckBox ShowPegasCheckBox { get; private set; }
    public CheckBox ShowFeatureCheckBox { get; private set; }
    public CheckBox ShowCasBoatCheckBox { get; private set; }
    public CheckBox ShowAedCheckBox { get; private set; }
    public CheckBox ShowFrCheckBox { get; private set; }
    public CheckBox ShowMrCheckBox { get; private set; }

    public override MenuControlRegistration GetRegistration()
    {
        // The empty path and the MainLeftExpander type place the expander in the host's left area
        // and not inside a ribbon tab.
        return new MenuControlRegistration
        {
            Path = string.Empty,
            Index = 1,
            MenuType = MenuControlType.MainLeftExpander
        };
    }

    /// <summary>
    /// The header is a horizontal panel holding the title text, followed by the filter button.
    /// </summary>
    public override FrameworkElement GetRegistrationControl()
    {
        // The fully qualified Orientation avoids a clash between the System.Windows.Controls and
        // Telerik names, since both namespaces are imported.
        var headerStackPanel = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
        DynamicLayerHeaderTextBlock = new TextBlock
        {
            Text = "Provozní vrstvy",
            VerticalAlignment = System.Windows.VerticalAlignment.Center,
            Height = 20,
            FontSize = 16
        };
        headerStackPanel.Children.Add(DynamicLayerHeaderTextBlock);
        // The left margin of 10 separates the button from the title, and the transparent border
        // makes it look like a bare icon.
        FilterBtn = new RadButton
        {
            ToolTip = "Zobrazení dynamických vrstev je omezené, stisknutím tlačítka se omezení zruší",
            Margin = new Thickness(10, 0, 0, 0),
            VerticalAlignment = System.Windows.VerticalAlignment.Center,
            Content = new Image
            {
                Source = new BitmapImage(new Uri("/WELNEVEL.OrGISPlugin;component/Images/filter20.png", UriKind.RelativeOrAbsolute)),
                Width = 16,
                Height = 16
            },
            BorderBrush = Brushes.Transparent
        };


        // The filter button is added after the text block, so it appears to the right of the
        // title.
        headerStackPanel.Children.Add(FilterBtn);

       // Every checkbox uses the margin (6,4,4,0): 6 on the left, 4 on the top and right, and 0 on
       // the bottom, giving a fixed spacing down the list.
       ShowJPOCheckBox = new CheckBox
        {
            Content = "JPO",
            ToolTip = "Jednotky požární ochrany",
            Margin = new Thickness(6, 4, 4, 0)
        };

       ShowZpvCheckBox = new CheckBox
       {
           Content = "ZPV",
           ToolTip = "Zásobování požární vodou",
           Margin = new Thickness(6, 4, 4, 0)
       };

        ShowPegasCheckBox = new CheckBox
        {
            Content = "Pegas",
            ToolTip = "Pegas",
            Margin = new Thickness(6, 4, 4, 0)
        };

       ShowSireneCheckBox = new CheckBox
        {
            Content = "Sirény",
            ToolTip = "Zobrazit vrstvu sirén",
            Margin = new Thickness(6, 4, 4, 0)
        };

       ShowVoxSirenCheckBox = new CheckBox
       {
           Content = "Sirény VOX",
           ToolTip = "Zobrazit vrstvu sirén VOX",
           Margin = new Thickness(6, 4, 4, 0)
       };

       ShowFeatureCheckBox = new CheckBox
       {
           Content = "Místopisný helper",
           ToolTip = "Zobrazit vrstvu místopisného helperu",
           Margin = new Thickness(6, 4, 4, 0)
       };

       ShowCasBoatCheckBox = new CheckBox
       {
           Content = "Plavidla CAS",
           ToolTip = "Zobrazit vrstvu s plavidly ze systemu CAS",
           Margin = new Thickness(6, 4, 4, 0)
       };

       ShowAedCheckBox = new CheckBox
       {
           Content = "AED",
           ToolTip = "Zobrazit vrstvu s AED",
           Margin = new Thickness(6,4,4,0)
       };

       ShowFrCheckBox = new CheckBox
       {
           Content = "First responder",
           ToolTip = "Zobrazit vrstvu s first responder",
           Margin = new Thickness(6,4,4,0)
       };

       ShowMrCheckBox = new CheckBox
       {
           Content = "Horská služba",
           ToolTip = "Zobrazit vrstvu s horskou službou",
           Margin = new Thickness(6, 4, 4, 0)
       };

        // Children are added in the order they should appear from top to bottom, not in the order
        // the properties are declared. For example, ShowSireneCheckBox is declared first but added
        // fourth, after JPO, ZPV and Pegas.
        var contentStackPanel = new StackPanel { Orientation = System.Windows.Controls.Orientation.Vertical };
        // The tree views are created here, not in the property declarations, so they too stay null
        // until this method runs.
        VisibilityTreeView = new VisibilityTreeView();
        CampVisibilityTreeView = new CampVisibilityTreeView();
        contentStackPanel.Children.Add(VisibilityTreeView);
        contentStackPanel.Children.Add(CampVisibilityTreeView);
        contentStackPanel.Children.Add(ShowJPOCheckBox);
        contentStackPanel.Children.Add(ShowZpvCheckBox);
        contentStackPanel.Children.Add(ShowPegasCheckBox);
        contentStackPanel.Children.Add(ShowSireneCheckBox);
        contentStackPanel.Children.Add(ShowVoxSirenCheckBox);
        contentStackPanel.Children.Add(ShowFeatureCheckBox);
        contentStackPanel.Children.Add(ShowCasBoatCheckBox);
        contentStackPanel.Children.Add(ShowAedCheckBox);
        contentStackPanel.Children.Add(ShowFrCheckBox);
        contentStackPanel.Children.Add(ShowMrCheckBox);

        // The expander's Name comes from the class name, "DynamicLayersVisibilityExpander". Its
        // Header is the horizontal panel and its Content is the vertical list of tree views and
        // checkboxes.
        var expander = new RadExpander
        {
            Name = GetType().Name,
            Header = headerStackPanel,
            Margin = new Thickness(0, 4, 4, 0),
            Padding = new Thickness(4),
            Content = contentStackPanel
        };

        return expander;
    }
}
