/*
 * Expansion and selection state shared by the nodes shown in a tree.
 */
namespace WELNEVEL.CatalogModel.Model;

public interface ITreeObjectValue
{
    bool IsExpanded { get; set; }
    bool IsSelected { get; set; }
}
