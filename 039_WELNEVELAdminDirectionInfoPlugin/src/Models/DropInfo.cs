using Telerik.Windows.Controls;

namespace WELNEVEL.AdminDirectionInfoPlugin.Models;

/// <summary>
/// Gathers the drag details that DragOver and Drop read; DropTargetItem stays null when there is no
/// target item.
/// </summary>
public class DropInfo
{
    public object DraggedItem { get; set; } = null!;
    public object DropTargetItem { get; set; } = null!;
    public int Index { get; set; }
    public DropPosition DropPosition { get; set; }
}
