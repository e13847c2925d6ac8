// Stand-in for Telerik UI for WPF: opening and closing the ribbon drop-down from code; DropDownOpening is raised before it opens.
using System.Windows;

namespace Telerik.Windows.Controls;

public partial class RadRibbonDropDownButton
{
    public bool KeepOpen { get; set; }

    public event RoutedEventHandler DropDownOpening;

    public bool IsOpen
    {
        get => _popup.IsOpen;
        set
        {
            if (value && !_popup.IsOpen) DropDownOpening?.Invoke(this, new RoutedEventArgs());
            _popup.IsOpen = value;
        }
    }
}
