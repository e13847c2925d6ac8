/*
 * Loads a web map from an ArcGIS portal item into the map plugin. It authenticates either with a
 * username-and-password token or through integrated Windows authentication. Unless IWA is on,
 * TryGetToken must succeed before LoadPortalItem. It registers the credential with
 * AuthenticationManager and sets the authorized flag here and on the search view model.
 * LoadPortalItem looks up the configured item id on the configured portal, or on the default
 * portal when no URL is set. It then replaces the map, sets IsPortalInitialized and updates the
 * layer configuration. Errors are logged and swallowed.
 */
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Portal;
using Esri.ArcGISRuntime.Security;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.LayersManagerPlugin.LayerConfiguration;
using WELNEVEL.LayersManagerPlugin.SearchPortalMaps;

namespace WELNEVEL.LayersManagerPlugin.Portal;

internal class PortalViewModel : ISingletonService, IPartImportsSatisfiedNotification
{
    private readonly ILogger<PortalViewModel> _logger;
    /// <summary>
    /// Set only by a successful TryGetToken; nothing in this class resets it.
    /// </summary>
    private bool _authorizedPortal;
    private IMapPlugin _mapPlugin;
    private LayersManagerPluginProperties _properties;
    private LayerConfigurationViewModel _layerConfigurationViewModel;
    private SearchPortalMapsViewModel _searchPortalMapsViewModel;

    /// <summary>
    /// Becomes true once a portal map has been set; never set back to false here.
    /// </summary>
    public bool IsPortalInitialized { get; set; } = false;

    public IServiceProvider ServiceProvider { get;}
    public PortalViewModel(IServiceProvider serviceProvider, ILogger<PortalViewModel> logger)
    {
        _logger = logger;
        ServiceProvider = serviceProvider;
    }

    /// <summary>
    /// GetService returns null for unregistered services. The later methods use _properties,
    /// _mapPlugin and _layerConfigurationViewModel expecting them resolved.
    /// </summary>
    public void OnImportsSatisfied()
    {
        _logger.LogDebug("OnImportsSatisfied: resolving required services for PortalViewModel");
        _properties = ServiceProvider.GetService<LayersManagerPluginProperties>();
        _mapPlugin = ServiceProvider.GetService<IMapPlugin>();
        _layerConfigurationViewModel = ServiceProvider.GetService<LayerConfigurationViewModel>();
        _searchPortalMapsViewModel = ServiceProvider.GetService<SearchPortalMapsViewModel>();

        // Only whether the URL and item id are present is logged, not their values.
        _logger.LogInformation("PortalViewModel initialized. IWA={IWA}, PortalUrlConfigured={HasUrl}, PortalItemIdSet={HasItemId}",
                               _properties?.IntegratedWindowsAuthentication, !String.IsNullOrWhiteSpace(_properties?.PortalUrl), !String.IsNullOrWhiteSpace(_properties?.PortalItemId));
    }

    private async Task<PortalItem> GetPortalItem()
    {
        try
        {
            _logger.LogInformation("GetPortalItem started. UsingConfiguredUrl={UseUrl}, ItemIdPresent={HasItemId}",
                                   !String.IsNullOrWhiteSpace(_properties.PortalUrl), !String.IsNullOrWhiteSpace(_properties.PortalItemId));

            PortalQueryResultSet<PortalItem> result;

            // With no URL, ArcGISPortal.CreateAsync() connects to the default ArcGIS Online
            // portal.
            if (String.IsNullOrWhiteSpace(_properties.PortalUrl))
            {
                var portal = await ArcGISPortal.CreateAsync();
                result = await portal.FindItemsAsync(PortalQueryParameters.CreateForItemsWithId(_properties.PortalItemId));
            }
            else
            {
                result = await (await ArcGISPortal.CreateAsync(new Uri(_properties.PortalUrl))).FindItemsAsync(PortalQueryParameters.CreateForItemsWithId(_properties.PortalItemId));
            }

            // This count is used only for the log message.
            var resultCount = result.Results?.Count() ?? 0;
            _logger.LogDebug("GetPortalItem: query returned {Count} result(s)", resultCount);

            if (result.Results.Any())
            {
                // If several items match the id, the first result is used.
                var item = result.Results.FirstOrDefault();
                _logger.LogInformation("GetPortalItem: found item. Id={Id}, Title={Title}", item?.ItemId, item?.Title);
                return item;
            }
            else
            {
                _logger.LogWarning("GetPortalItem: no items found for provided id");
            }

            return null;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while trying to get portal item");
            return null;
        }
    }

    public async Task LoadPortalItem()
    {
        _logger.LogInformation("LoadPortalItem requested. Authorized={Authorized}, IWA={IWA}", _authorizedPortal, _properties.IntegratedWindowsAuthentication);

        // Example: with IWA off and no successful TryGetToken, the method returns without
        // querying. With IWA on, it proceeds even though _authorizedPortal is false.
        if (!_authorizedPortal && !_properties.IntegratedWindowsAuthentication)
        {
            _logger.LogWarning("LoadPortalItem skipped: not authorized and IWA disabled");
            return;
        }

        var portalItem = await GetPortalItem();

        if (portalItem != null)
        {
            _logger.LogInformation("LoadPortalItem: setting map from portal item {Id}", portalItem.ItemId);
            _mapPlugin.SetMap(new Map(portalItem));
            // The flag is set before the configuration update, so it stays true even if
            // UpdateConfiguration throws out of this method.
            IsPortalInitialized = true;
            _logger.LogDebug("LoadPortalItem: portal initialized -> updating layer configuration");

            await _layerConfigurationViewModel.UpdateConfiguration();
            _logger.LogInformation("LoadPortalItem: configuration update finished");
        }
        else
        {
            _logger.LogWarning("LoadPortalItem: portal item not found");
        }
    }

    public async Task TryGetToken()
    {
        _logger.LogInformation("TryGetToken requested. IWA={IWA}", _properties.IntegratedWindowsAuthentication);

        // With IWA on, no token is requested and _authorizedPortal stays false; LoadPortalItem
        // still runs because of its own IWA check.
        if (_properties.IntegratedWindowsAuthentication)
        {
            _logger.LogDebug("TryGetToken: IWA is enabled, skipping token request");
            return;
        }

        try
        {
            _logger.LogInformation("TryGetToken: requesting access token for configured portal URL");
            TaskCompletionSource<Credential> loginTaskCompletionSource = new TaskCompletionSource<Credential>();
            // new Uri throws when PortalUrl is null or malformed, and a rejected login also
            // throws. In both cases the catch below logs the error and the flags stay unchanged.
            var cred = await AccessTokenCredential.CreateAsync(new Uri(_properties.PortalUrl), _properties.PortalUsername, _properties.PortalPassword);
            loginTaskCompletionSource.TrySetResult(cred);
            // Registering the credential globally lets the later portal requests in GetPortalItem
            // to that server authenticate with it.
            AuthenticationManager.Current.AddCredential(cred);
            _authorizedPortal = true;

            if (_searchPortalMapsViewModel != null)
            {
                // The search view model gets the same authorized state, so it can query the portal
                // too.
                _searchPortalMapsViewModel.AuthorizedArcGis = true;
            }
            else
            {
                _logger.LogDebug("TryGetToken: SearchPortalMapsViewModel not available to update authorization flag");
            }

            _logger.LogInformation("TryGetToken: token acquired and authorization state updated");
        }
        catch (Exception ex)
        {
            // After a failure LoadPortalItem keeps skipping while IWA is off, until a later
            // TryGetToken succeeds.
            _logger.LogError(ex, "Error while trying to get token");
        }
    }
}
