// Stand-in for Telerik UI for WPF: the ribbon combo box, which runs its Command when the selection changes, and the wrap panel.
using System.Windows.Controls;
using System.Windows.Input;

namespace Telerik.Windows.Controls;

public class RadRibbonComboBox : RadComboBox
{
    public ICommand Command { get; set; }

    protected override void OnSelectionChanged(SelectionChangedEventArgs e)
    {
        base.OnSelectionChanged(e);
        if (Command?.CanExecute(SelectedItem) == true)
            Command.Execute(SelectedItem);
    }
}

public class RadWrapPanel : WrapPanel { }
