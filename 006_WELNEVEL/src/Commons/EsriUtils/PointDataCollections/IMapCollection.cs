using System.ComponentModel;

namespace WELNEVEL.Commons.EsriUtils.PointDataCollections;

/// <summary>
/// T must implement INotifyPropertyChanged, so implementations can observe edits to the items they
/// hold.
/// </summary>
public interface IMapCollection<T>
    where T : INotifyPropertyChanged {
    int Count { get; }

    /// <summary>
    /// Vrací všechny záznamy v kolekci
    /// </summary>
    public List<T> Items { get; }

    void Add(T item);

    /// <summary>
    /// Odstrani vsechny body v kolekci a smaze je i z mapy
    /// </summary>
    void Clear();

    /// <summary>
    /// Vrati prvni bod v kolekci pro ktery je predikat splatny
    /// </summary>
    /// <param name="func">Predikat</param>
    T? FirstOrDefault(Func<T, bool> func);

    T? FirstOrDefault();

    void Remove(T item);
    void Update(T item);
    IEnumerable<T> Where(Func<T, bool> func);
    bool Any();
}
