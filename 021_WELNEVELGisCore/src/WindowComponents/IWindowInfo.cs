/*
 * Exposes a single flag, IsMap, describing a window's kind.
 */
namespace WELNEVEL.GisCore.WindowComponents
{
    public interface IWindowInfo
    {
        bool IsMap { get; }
    }
}
