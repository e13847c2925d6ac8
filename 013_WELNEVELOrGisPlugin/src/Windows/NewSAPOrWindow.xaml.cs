/*
 * Window for a new SAPOr that binds to the given SAPViewModel.
 */
using WELNEVEL.OrGISPlugin.ViewModels;

namespace WELNEVEL.OrGISPlugin.Windows;

public partial class NewSAPOrWindow
{
    public NewSAPOrWindow(SAPViewModel sapViewModel)
    {
        InitializeComponent();
        DataContext = sapViewModel;
    }
}
