/*
 * Holds three process-wide object slots. Instance properties read them back, so every instance
 * returns whatever was last assigned to the static fields.
 */
namespace GisPublicContracts.Graphic;

public class OrGISProxy
{
    public static object OrGISStaticInstance;

    public static object IkisStaticInstance;

    public static object RalriroStaticInstance;

    /// <summary>
    /// Reads the static field at call time, so every instance sees later assignments.
    /// </summary>
    public object IkisInstance => IkisStaticInstance;

    public object OrGisInstance => OrGISStaticInstance;

    public object RalriroInstance => RalriroStaticInstance;
}
