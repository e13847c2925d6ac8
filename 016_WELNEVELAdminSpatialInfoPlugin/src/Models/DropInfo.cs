using Telerik.Windows.Controls;

namespace WELNEVEL.AdminSpatialInfoPlugin.Models;
/// <summary>
/// Drag state gathered from Telerik drag options; Index and DropTargetItem stay at their defaults
/// when nothing is under the pointer.
/// </summary>
public class DropInfo
{
    public object DraggedItem { get; set; }
    public object DropTargetItem { get; set; }
    public int Index { get; set; }
    public DropPosition DropPosition { get; set; }
}
