using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using WELNEVEL.OrGISPlugin.Model;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;

namespace WELNEVEL.OrGISPlugin.Utils;

/// <summary>
/// Read-only view that yields c1, then c2 when visible, then c3, and raises the source events as
/// they come.
/// </summary>
public class MergedCollection : IEnumerable, INotifyCollectionChanged
{
    private readonly ObservableCollection<MapFeature> _c1;
    private readonly ObservableCollection<MapIncident> _c2;
    private readonly ObservableCollection<MapFeature> _c3;

    private bool _isVisibleC2 = true;

    public MergedCollection(ObservableCollection<MapFeature> c1, ObservableCollection<MapIncident> c2, ObservableCollection<MapFeature> c3)
    {
        _c1 = c1;
        _c2 = c2;
        _c3 = c3;

        _c1.CollectionChanged += c_CollectionChanged;
        _c2.CollectionChanged += c_CollectionChanged;
        _c3.CollectionChanged += c_CollectionChanged;
    }

    public bool IsVisibleC2
    {
        get => _isVisibleC2;
        set
        {
            _isVisibleC2 = value;
            // Sender is null here, unlike forwarded events, and Reset makes listeners
            // re-enumerate.
            CollectionChanged?.Invoke(null, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }

    private void c_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Event args are forwarded unchanged, so their indexes refer to the source list, not to
        // positions in the merged sequence.
        CollectionChanged?.Invoke(this, e);
    }

    public IEnumerator GetEnumerator()
    {
        foreach (var o in _c1)
        {
            yield return o;
        }

        // Hiding c2 only skips it during enumeration; its items stay subscribed and still raise
        // events.
        if (IsVisibleC2)
        {
            foreach (var o in _c2)
            {
                yield return o;
            }
        }

        foreach (var o in _c3)
        {
            yield return o;
        }
    }

    public event NotifyCollectionChangedEventHandler CollectionChanged;
}
