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

    /// <summary>
    /// Target index of an entry moved within its own list. Index counts the dragged entry at its
    /// old slot, so it is shifted down when moving downward; a drop on empty space gives count,
    /// the end of the list.
    /// </summary>
    public int ReorderIndex(int oldIndex, int count)
    {
        var newIndex = DropTargetItem == null ? count : Index + (DropPosition == DropPosition.After ? 1 : 0);
        return newIndex > oldIndex ? newIndex - 1 : newIndex;
    }
}
