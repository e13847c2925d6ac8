/*
 * WPF view that takes its view model by constructor and binds it to itself and both named child
 * controls.
 */
using System.Windows.Controls;

namespace WELNEVEL.ENOutagesPlugin.Controls;

public partial class ENOutagesControl : UserControl
{
    public ENOutagesControl(ENOutagesViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
        DVypControl.DataContext = viewModel;
        DObnControl.DataContext = viewModel;
    }
}
