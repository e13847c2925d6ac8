/*
 * Callback signature giving a control's integer id and whether it is shown as a window.
 */
namespace WELNEVEL.GisCore.Expander
{
    public delegate void ControlStateChangedHandler(int id, bool isWindow);
}
