using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using WELNEVEL.OrGISPlugin.Model;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;

namespace WELNEVEL.OrGISPlugin.Utils;

/// <summary>
/// Read-only view that yields c1, then c2 when visible, then c3, and raises change events as the
/// sources change.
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
        if (sender == _c2 && !_isVisibleC2)
        {
            return;
        }

        // Changes in c1 keep their indexes in the merged sequence; later sources are announced as a
        // Reset so that listeners re-enumerate.
        CollectionChanged?.Invoke(this, sender == _c1 ? e : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    public IEnumerator GetEnumerator()
    {
        foreach (var o in _c1)
        {
            yield return o;
        }

        // Hiding c2 skips it during enumeration; it stays subscribed, but its events are not
        // forwarded while hidden.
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
