/*
 * Kinds of edit operation, where Nothing means none is in progress.
 */
namespace WELNEVEL.AgrEditPlugin
{
    public enum EditAction
    {
        Nothing,
        Adding,
        Editing,
        Deleting
    }

}
