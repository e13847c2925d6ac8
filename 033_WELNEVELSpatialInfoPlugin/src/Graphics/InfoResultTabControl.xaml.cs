/*
 * A Telerik tab item that is its own binding source. It exposes result rows as a list of
 * string-to-string dictionaries and announces each time the list is replaced.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Telerik.Windows.Controls;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.SpatialInfoPlugin.Graphics;

/// <summary>
/// Interaction logic for InfoResultTabControl.xaml
/// </summary>
public partial class InfoResultTabControl : RadTabItem, INotifyPropertyChanged
{
    private System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> _values;

    public List<Dictionary<string, string>> Values
    {
        get => _values;
        // Notifies on every assignment, even when the same list is set again. Adding or removing
        // rows inside the list raises no notification.
        set
        {
            _values = value;
            PropertyChanged.Raise(()=>Values);
        }
    }

    public InfoResultTabControl()
    {
        DataContext = this;
        InitializeComponent();
    }

    public event PropertyChangedEventHandler? PropertyChanged;
}
