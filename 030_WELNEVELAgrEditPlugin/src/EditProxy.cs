/*
 * Shares one plugin reference through a static field; Instance reads it and is null until
 * assigned.
 */
namespace WELNEVEL.AgrEditPlugin;

public class EditProxy
{
    public static AgrEditPlugin AgrEditPlugin;

    public AgrEditPlugin Instance => AgrEditPlugin;
}
