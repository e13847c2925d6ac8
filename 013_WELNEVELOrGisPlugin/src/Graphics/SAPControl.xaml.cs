/*
 * Shows a grid bound to the SAP view model. The third and fourth columns are visible only when the
 * application type is Orinpo. Remove-button clicks are passed to the view model's remove command.
 */
using System.Windows;
using System.Windows.Controls;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.UI;
using WELNEVEL.GisCore;
using WELNEVEL.OrGISPlugin.ViewModels;

namespace WELNEVEL.OrGisPlugin.Graphics;

public partial class SAPControl : UserControl
{
    private readonly SAPViewModel _sapViewModel;

    public SAPControl(SAPViewModel sapViewModel, IControlManager controlManager )
    {
        // The DataContext is set before InitializeComponent, so bindings resolve against the view
        // model from the start.
        DataContext = sapViewModel;
        _sapViewModel = sapViewModel;

        InitializeComponent();

        // The count checks keep a layout with fewer columns from throwing on the index.
        if (SAPGridView.Columns.Count > 2)
            SAPGridView.Columns[2].IsVisible = controlManager.ApplicationType == ApplicationType.Orinpo;
        if (SAPGridView.Columns.Count > 3)
            SAPGridView.Columns[3].IsVisible = controlManager.ApplicationType == ApplicationType.Orinpo;
    }
    
    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {

        if (sender is Telerik.Windows.Controls.RadButton button)
        {
            // A click does nothing when the command refuses the button's parameter.
            if (_sapViewModel.RemoveSapOrCmd.CanExecute(button.CommandParameter))
            {
                _sapViewModel.RemoveSapOrCmd.Execute(button.CommandParameter);
            }
        }
    }
}
