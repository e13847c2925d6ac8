/*
 * Lists the graphics of a map cluster in five bindable groups and pushes the row a user picks into
 * the shared model. The constructor loads a shared resource dictionary, keeps the model and binds
 * the control to itself. Initialize then replaces all five collections, and each setter raises
 * PropertyChanged so the bound grids refresh. Rows get context menus as they load. A selection
 * change reads the selected graphic's "DataContext" attribute and, for three feature types, sets
 * the model's ClickedFeature.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.UI;
using GisPublicContracts.Graphic.Incident;
using GisPublicContracts.Graphic.Object;
using GisPublicContracts.Graphic.TermAction;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.OrGISPlugin.Model;
using WELNEVEL.OrGISPlugin.Model.IkisFeatures;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;

namespace WELNEVEL.OrGisPlugin.Graphics;

public partial class ClusterInfoWindowContent : UserControl, INotifyPropertyChanged
{
    private ObservableCollection<Graphic>? _incidents;
    private ObservableCollection<Graphic>? _objects;
    private ObservableCollection<Graphic>? _tmi1s;
    private ObservableCollection<Graphic>? _tmi3s;
    private ObservableCollection<Graphic>? _tmi4s;

    /// <summary>
    /// Built from a relative pack URI that points into the GisPublicContracts assembly.
    /// </summary>
    private readonly ResourceDictionary _publicResourceDictionary;
    public ClusterInfoWindowContent(OrModel orModel)
    {
        InitializeComponent();
        _publicResourceDictionary = new ResourceDictionary { Source = new Uri("GisPublicContracts;component/Graphic/ResourceDictionary.xaml", UriKind.Relative) };
        OrModel = orModel;
        // Binding to itself lets the XAML bind straight to Incidents, Objects and the Tmi
        // collections.
        DataContext = this;
    }

    public OrModel OrModel { get; set; }

    public ObservableCollection<Graphic>? Incidents
    {
        get => _incidents;
        set
        {
            _incidents = value;
            PropertyChanged.Raise(() => Incidents);
        }
    }

    public ObservableCollection<Graphic>? Objects
    {
        get => _objects;
        set
        {
            _objects = value;
            PropertyChanged.Raise(() => Objects);
        }
    }

    public ObservableCollection<Graphic>? Tmi1s
    {
        get => _tmi1s;
        set
        {
            _tmi1s = value;
            PropertyChanged.Raise(() => Tmi1s);
        }
    }

    public ObservableCollection<Graphic>? Tmi3s
    {
        get => _tmi3s;
        set
        {
            _tmi3s = value;
            PropertyChanged.Raise(() => Tmi3s);
        }
    }

    public ObservableCollection<Graphic>? Tmi4s
    {
        get => _tmi4s;
        set
        {
            _tmi4s = value;
            PropertyChanged.Raise(() => Tmi4s);
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public void Initialize(List<Graphic>? incidents, List<Graphic>? objects, List<Graphic>? tmi1s, List<Graphic>? tmi3s, List<Graphic>? tmi4s)
    {
        // Each list is copied into a new collection, so later changes to the caller's list do not
        // reach the grid. A null list stays null rather than becoming an empty collection.
        Incidents = incidents != null ? new ObservableCollection<Graphic>(incidents) : null;
        Objects = objects != null ? new ObservableCollection<Graphic>(objects) : null;
        Tmi1s = tmi1s != null ? new ObservableCollection<Graphic>(tmi1s) : null;
        Tmi3s = tmi3s != null ? new ObservableCollection<Graphic>(tmi3s) : null;
        Tmi4s = tmi4s != null ? new ObservableCollection<Graphic>(tmi4s) : null;
    }

    /// <summary>
    /// Each row gets its own new menu instance rather than a shared one.
    /// </summary>
    private void IncidentDataGrid_OnLoadingRow(object sender, DataGridRowEventArgs e)
    {
        e.Row.ContextMenu = new IncidentContextMenu();
    }

    private void IkisOptsDataGrid_OnLoadingRow(object sender, DataGridRowEventArgs e)
    {
        e.Row.ContextMenu = new IkisOPtsSymbolContextMenu();
    }

    private void IkisOpatreniDataGrid_OnLoadingRow(object sender, DataGridRowEventArgs e)
    {
        e.Row.ContextMenu = new IkisOpatreniContextMenu();
    }

    private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (sender is not DataGrid dataGrid)
        {
            return;
        }

        // Needs a Graphic with non-null Attributes, so a cleared selection (null item) returns
        // here.
        if (dataGrid.SelectedItem is not Graphic { Attributes: { } attributes } selectedGraphic)
        {
            return;
        }

        if (!attributes.ContainsKey("DataContext"))
        {
            return;
        }

        // The three checks below are independent; a value of any other type leaves ClickedFeature
        // unchanged.
        object? dataContext = attributes["DataContext"];

        if (dataContext is MapIncident mapIncident)
        {
            OrModel.ClickedFeature = mapIncident;
        }

        if (dataContext is MapTermActionFeature mapTermActionFeature)
        {
            OrModel.ClickedFeature = mapTermActionFeature;
        }

        if (dataContext is MapObjektFeature mapObjektFeature)
        {
            OrModel.ClickedFeature = mapObjektFeature;
        }
    }
}
