/*
 * Callback signature taking a single object named attributePart.
 */
namespace WELNEVEL.GisCore
{
    public delegate void SatisfyImportsOnce(object attributePart);
}
