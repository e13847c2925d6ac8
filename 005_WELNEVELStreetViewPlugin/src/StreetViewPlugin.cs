/*
 * This is the host-facing plugin for the street view and panorama panels; it gets its logger and
 * both view models through its constructor. Its only active step is Initialized, which initializes
 * the Google view model first and then the panorama view model, which registers its panel and
 * bindings. The other lifecycle overrides do nothing.
 */
using WELNEVEL.GisCore.PluginComponents;

namespace WELNEVEL.StreetViewPlugin;

#region Usings

using Microsoft.Extensions.Logging;

#endregion

public class StreetViewPlugin : SinglePlugin
{
    #region Fields

    private readonly ILogger<StreetViewPlugin> _logger;
    private readonly GoogleStreetViewViewModel _googleViewModel;
    private readonly MapyCzPanoramaViewModel _mapyCzViewModel;

    #endregion

    #region Constructors

    public StreetViewPlugin(ILogger<StreetViewPlugin> logger, GoogleStreetViewViewModel googleViewModel,
        MapyCzPanoramaViewModel mapyCzViewModel)
    {
        _logger = logger;
        _googleViewModel = googleViewModel;
        _mapyCzViewModel = mapyCzViewModel;
    }

    #endregion

    #region Properties

    public override string Title => "Street View / Panorama";

    #endregion

    #region Methods

    public override void ContentRendered()
    {
    }

    public override void Initialized()
    {
        _googleViewModel.Initialized();
        _mapyCzViewModel.Initialized();
    }

    public override void OnImportsSatisfied()
    {
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
    }
}
