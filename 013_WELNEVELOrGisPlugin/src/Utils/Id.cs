namespace WELNEVEL.OrGISPlugin.Utils;

/// <summary>
/// A key collected before the graphics it names are removed.
/// </summary>
public class Id<T>(T id)
{
    public T id { get; } = id;
}
