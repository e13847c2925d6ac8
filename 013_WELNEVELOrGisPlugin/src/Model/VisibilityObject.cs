/*
 * A node in a tree of layer-visibility toggles. Each node may control one or two graphics overlays
 * or a single map layer, and it may be bound to a feature collection whose runtime type decides
 * how a toggle behaves. Every constructor subscribes the node to its own PropertyChanged, so
 * setting IsChecked runs OnPropertyChanged, which updates overlays, collections and view models
 * and may call the parent's Refresh. The caller fills Objects with children after construction.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.OrGISPlugin.Utils;
using WELNEVEL.OrGISPlugin.ViewModels;

namespace WELNEVEL.OrGISPlugin.Model;

public class VisibilityObject : INotifyPropertyChanged
{
    private readonly GraphicsOverlay _graphicsLayer;
    private readonly GraphicsOverlay _graphicsLayer2;
    /// <summary>
    /// Held as object; at runtime it is a MergedCollection, an
    /// ObservableCollection&lt;MapFeature&gt;, another collection or null, and that choice selects
    /// the branch taken in OnPropertyChanged.
    /// </summary>
    private readonly object _observableCollection;
    private readonly IkisViewModel _ikisViewModel;
    private readonly OrViewModel _orViewModel;
    /// <summary>
    /// Null for a root, but both collection branches of OnPropertyChanged read it, so a node given
    /// a collection needs a parent.
    /// </summary>
    private readonly VisibilityObject _parent;
    private readonly MapVisualizer _mapVisualizer;
    private readonly Layer _layer;
    /// <summary>
    /// Starts true, so a new node counts as checked before any toggle.
    /// </summary>
    private bool _isChecked = true;

    public VisibilityObject(GraphicsOverlay graphicsLayer, object observableCollection,
        IkisViewModel ikisViewModel, OrViewModel orViewModel, VisibilityObject parent, string name,
        MapVisualizer mapVisualizer, GraphicsOverlay graphicsLayer2 = null)
    {
        _graphicsLayer = graphicsLayer;
        _graphicsLayer2 = graphicsLayer2;
        _observableCollection = observableCollection;
        _ikisViewModel = ikisViewModel;
        _orViewModel = orViewModel;
        _parent = parent;
        Name = name;
        _mapVisualizer = mapVisualizer;
        Objects = new List<VisibilityObject>();
        PropertyChanged += OnPropertyChanged;
    }

    public VisibilityObject(Layer graphicsLayer, object observableCollection,
        IkisViewModel ikisViewModel, OrViewModel orViewModel, VisibilityObject parent, string name,
        MapVisualizer mapVisualizer)
    {
        _layer = graphicsLayer;
        _observableCollection = observableCollection;
        _ikisViewModel = ikisViewModel;
        _orViewModel = orViewModel;
        _parent = parent;
        Name = name;
        _mapVisualizer = mapVisualizer;
        Objects = new List<VisibilityObject>();
        PropertyChanged += OnPropertyChanged;
    }

    /// <summary>
    /// Constructor for a group node: with no layer and no collection, toggling it drives its
    /// children's primary and secondary overlays.
    /// </summary>
    public VisibilityObject(object observableCollection, IkisViewModel ikisViewModel, OrViewModel orViewModel,
        VisibilityObject parent, string name, MapVisualizer mapVisualizer)
    {
        _observableCollection = observableCollection;
        _ikisViewModel = ikisViewModel;
        _orViewModel = orViewModel;
        _parent = parent;
        Name = name;
        _mapVisualizer = mapVisualizer;
        Objects = new List<VisibilityObject>();
        PropertyChanged += OnPropertyChanged;
    }

    public bool IsChecked
    {
        get => _isChecked;
        set
        {
            _isChecked = value;
            PropertyChanged.Raise(() => IsChecked);
        }
    }

    public List<VisibilityObject> Objects { get; private set; }

    public string Name { get; private set; }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    ///     Public initializer according to IsChecked. Must be called on every loaded
    ///     IkisObjekt for filling IsVisible.
    /// </summary>
    public void SetLayerVisibleFromIsChecked()
    {
        // Only copies IsChecked onto the layers that exist; it does not clear or reload
        // collections or call the view models.
        if (_graphicsLayer != null)
            _graphicsLayer.IsVisible = IsChecked;
        if (_graphicsLayer2 != null)
            _graphicsLayer2.IsVisible = IsChecked;
        if (_layer != null)
            _layer.IsVisible = IsChecked;
    }

    /// <summary>
    /// A child calls this after its toggle. If every child is unchecked, which includes a node with
    /// no children, all of this node's layers are hidden. Otherwise they are shown only when this
    /// node is itself checked; an unchecked node keeps its current visibility.
    /// </summary>
    private void Refresh()
    {
        if (Objects.All(p => !p.IsChecked))
        {
            if (_graphicsLayer != null)
                _graphicsLayer.IsVisible = false;
            if (_graphicsLayer2 != null)
                _graphicsLayer2.IsVisible = false;
            if (_layer != null)
                _layer.IsVisible = false;
        }
        else
        {
            if (IsChecked)
            {
                if (_graphicsLayer != null)
                    _graphicsLayer.IsVisible = true;
                if (_graphicsLayer2 != null)
                    _graphicsLayer2.IsVisible = true;
                if (_layer != null)
                    _layer.IsVisible = true;
            }
        }
    }

    /// <summary>
    /// Runs on every IsChecked assignment, including one with the same value; ShowSelectedLines is
    /// called first on every toggle, before any branch.
    /// </summary>
    private async void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "IsChecked")
        {
            // Read once, so every branch uses the value that started this toggle, even after the
            // await below.
            var value = IsChecked;
            _orViewModel.ShowSelectedLines();
            if (_observableCollection != null)
            {
                // A merged collection shows only when both this node and its parent are checked: a
                // checked child under an unchecked parent gives false for IsVisibleC2, the
                // overlays and the selected-incidents overlay.
                if (_observableCollection is MergedCollection)
                {
                    (_observableCollection as MergedCollection).IsVisibleC2 = value && _parent.IsChecked;
                    if (_graphicsLayer != null)
                    {
                        _graphicsLayer.IsVisible = value && _parent.IsChecked;
                        _mapVisualizer.SelectedIncidentsGraphicsLayer.IsVisible = value && _parent.IsChecked;
                        if (_graphicsLayer2 != null)
                            _graphicsLayer2.IsVisible = value && _parent.IsChecked;
                    }

                    if (_layer != null)
                    {
                        _layer.IsVisible = value && _parent.IsChecked;
                        _mapVisualizer.SelectedIncidentsGraphicsLayer.IsVisible = value && _parent.IsChecked;
                    }
                }
                else
                {
                    // Other collections are emptied on uncheck, but only if they are an
                    // ObservableCollection<MapFeature>, and refilled through ReloadObjects on
                    // check.
                    if (!value)
                    {
                        if (_observableCollection is ObservableCollection<MapFeature> collection)
                        {
                            collection.Clear();
                            _ikisViewModel.RefreshStelRoad();
                        }
                    }
                    else
                    {
                        await _ikisViewModel.ReloadObjects();
                    }

                    // Runs after the await, so on a check the parent's re-evaluation and the
                    // overlays becoming visible wait until the reload finishes.
                    _parent.Refresh();
                    if (_graphicsLayer != null)
                        _graphicsLayer.IsVisible = value;
                    if (_graphicsLayer2 != null)
                        _graphicsLayer2.IsVisible = value;
                    if (_layer != null)
                        _layer.IsVisible = value;
                }
            }
            else
            {
                if (_graphicsLayer != null)
                {
                    _graphicsLayer.IsVisible = value;
                    // When this overlay's Id equals IkisObjektLayerID, the selected-incident,
                    // incident, term-action and object overlays switch along with it, and
                    // RefreshStelRoad is called.
                    if (_graphicsLayer.Id == _mapVisualizer.IkisObjektLayerID)
                    {
                        _mapVisualizer.SelectedIncidentsGraphicsLayer.IsVisible = value;
                        _mapVisualizer.IncidentGraphicsLayer.IsVisible = value;
                        _mapVisualizer.TermActionGraphicsLayer.IsVisible = value;
                        _mapVisualizer.IkisObjektGraphicsLayer.IsVisible = value;
                        _ikisViewModel.RefreshStelRoad();
                    }

                    if (_graphicsLayer2 != null)
                        _graphicsLayer2.IsVisible = value;
                }
                else if (_layer != null)
                {
                    _layer.IsVisible = value;
                    if (_layer.Id == _mapVisualizer.IkisObjektLayerID)
                    {
                        _mapVisualizer.SelectedIncidentsGraphicsLayer.IsVisible = value;
                        _mapVisualizer.IncidentGraphicsLayer.IsVisible = value;
                        _mapVisualizer.TermActionGraphicsLayer.IsVisible = value;
                        _mapVisualizer.IkisObjektGraphicsLayer.IsVisible = value;
                        _ikisViewModel.RefreshStelRoad();
                    }
                }
                else
                {
                    // Group node: each child is shown only if both the group and the child are
                    // checked. Children's own IsChecked stays untouched, so unchecking and then
                    // rechecking the group restores each child as it was. Every child here must
                    // have a primary overlay.
                    Objects.ForEach(p =>
                    {
                        p._graphicsLayer.IsVisible = value && p.IsChecked;
                        if (p._graphicsLayer2 != null)
                            p._graphicsLayer2.IsVisible = value && p.IsChecked;
                    });
                }
            }
        }
    }
}
