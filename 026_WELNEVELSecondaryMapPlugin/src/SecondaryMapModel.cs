/*
 * Holds the service provider passed at construction and implements the import-notification
 * interface with an empty OnImportsSatisfied.
 */
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.SecondaryMapPlugin;

public class SecondaryMapModel : IPartImportsSatisfiedNotification
{
    public SecondaryMapModel(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    private readonly IServiceProvider _serviceProvider;

    public void OnImportsSatisfied()
    {
    }
}
