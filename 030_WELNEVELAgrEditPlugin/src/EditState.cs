/*
 * Editing readiness states: not ready, editing underway, or ready.
 */
namespace WELNEVEL.AgrEditPlugin
{
    public enum EditState
    {
        NotReady,
        Editing,
        Ready
    }
}
