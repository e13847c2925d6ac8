/*
 * Window for choosing one sublayer from Layers and one of its attributes. Its XAML binds to the
 * window itself. SelectedLayer and SelectedAttribute raise PropertyChanged so the bound controls
 * update when either is set from code.
 */
using System.Collections.Generic;
using System.Windows;
using Telerik.Windows.Data;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using System.ComponentModel;
using WELNEVEL.SpatialInfoPlugin.Models;

namespace WELNEVEL.AdminSpatialInfoPlugin.Windows;

/// <summary>
/// Interakční logika pro LayerAttributeWindow.xaml
/// </summary>
public partial class LayerAttributeWindow : INotifyPropertyChanged
{
    private string _selectedAttribute;
    private MapServiceSubLayer _selectedLayer;

    public LayerAttributeWindow()
    {
        InitializeComponent();
        // The window is its own DataContext, so the XAML binds straight to Layers, SelectedLayer
        // and SelectedAttribute.
        DataContext = this;
    }

    public string SelectedAttribute
    {
        get { return _selectedAttribute; }
        set
        {
            _selectedAttribute = value;
            PropertyChanged.Raise(() => SelectedAttribute);
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Both buttons only close the window. Neither sets DialogResult, so the choice is left in the
    /// two selection properties.
    /// </summary>
    private void OkButton_OnClick(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void StornoButton_OnClick(object sender, RoutedEventArgs e)
    {
        Close();
    }
    
    public MapServiceSubLayer SelectedLayer
    {
        get { return _selectedLayer; }
        set
        {
            _selectedLayer = value;
            PropertyChanged.Raise(() => SelectedLayer);
        }
    }

    /// <summary>
    /// Layers raises no change notification, so a list assigned after the bindings have read it is
    /// not shown.
    /// </summary>
    public List<MapServiceSubLayer> Layers { get; set; }
}
