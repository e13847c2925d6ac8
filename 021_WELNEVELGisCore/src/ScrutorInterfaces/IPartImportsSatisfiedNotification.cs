/*
 * Lets an object be called through OnImportsSatisfied, with no arguments and no result.
 */
namespace WELNEVEL.GisCore.ScrutorInterfaces
{
    public interface IPartImportsSatisfiedNotification
    {
        void OnImportsSatisfied();
    }
}
