/*
 * Builds a stand-alone expander panel whose header holds a title and a close button and whose body
 * is a read-only two-column grid. The button and the grid are kept in properties so that other
 * code can wire the button and fill the grid after GetRegistrationControl has run.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.GisMainFormCore.MenuItem.Help
{
  /// <summary>
  /// Okno pro zobrazení informací pro klávesové zkratky
  /// </summary>
  class HelpExpander : MenuControl
  {
    /// <summary>
    /// Set only inside GetRegistrationControl, so it is null until that method has been called; no
    /// Click handler is attached here.
    /// </summary>
    public RadButton CloseButton { get; private set; }
    public RadGridView HelpGridView { get; private set; }

    public override FrameworkElement GetRegistrationControl()
    {
      CloseButton = new RadButton()
      {
        Content = new Image
        {
          Source = new BitmapImage(new System.Uri("/WELNEVEL.InfoLayerPlugin;component/Images/remove16.png", System.UriKind.Relative)),
          Width = 12,
          Height = 12
        },
        BorderBrush = Brushes.Transparent,
      };

      // CloseButton is docked right below, and with LastChildFill the title, being the last child,
      // takes the remaining width.
      var headerPanel = new DockPanel
      {
        LastChildFill = true,
        HorizontalAlignment = HorizontalAlignment.Stretch,
        Children = {
					CloseButton,
					new TextBlock {Text = "Klávesové zkratky", FontSize = 16}
				}
      };

      DockPanel.SetDock(CloseButton, Dock.Right);

      HelpGridView = new RadGridView()
      {
        BorderBrush = Brushes.Transparent,
        ShowColumnHeaders = false,
        ShowGroupPanel = false,
        IsReadOnly = true,
        AutoGenerateColumns = false,
        FrozenColumnsSplitterVisibility = Visibility.Hidden,
        RowIndicatorVisibility = Visibility.Hidden,
        GridLinesVisibility = GridLinesVisibility.None
      };

      // The columns bind to members named Shortcut and Help of whatever items become the grid's
      // ItemsSource; none are supplied here.
      HelpGridView.Columns.Add(new GridViewDataColumn { DataMemberBinding = new Binding("Shortcut") });
			HelpGridView.Columns.Add(new GridViewDataColumn { DataMemberBinding = new Binding("Help") });

			return new RadExpander()
      {
	      Margin = new Thickness(10, 0, 10, 10),
	      Header = headerPanel,
				IsExpanded = true,
				Content = HelpGridView
			};
    }

    public override MenuControlRegistration GetRegistration() => new()
    {
      Path = "",
      Index = 0,
      MenuType = MenuControlType.StandAlone
    };
  }
}
