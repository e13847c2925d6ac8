/*
 * Holds the plugin's user settings: an on/off flag and an API key for each of the two panorama
 * providers, labelled for a property grid through System.ComponentModel attributes. The flags
 * raise PropertyChanged, so bindings and handlers react to them. The keys are plain
 * auto-properties that are read whenever a URL is built. GetPluginInfo resolves the plugin
 * instance from the service provider.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;

namespace WELNEVEL.StreetViewPlugin;

/// <summary>
/// Represents the screen properties.
/// </summary>
public class StreetViewPluginProperties : CommonProperties, INotifyPropertyChanged
{
    #region Fields

    private bool _enableGoogleStreetView;

    private bool _enableMapyCzPanorama;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Inicializuje novou instanci třídy <see cref="StreetViewPluginProperties"/>.
    /// </summary>
    /// <param name="logger">Logovací nástroj.</param>
    public StreetViewPluginProperties(ILogger<CommonProperties> logger,
        IServiceProvider serviceProvider) : base(logger, serviceProvider)
    {
        // The override is empty, so the flags start false and the keys start null.
        SetDefaultValues();
    }

    public override void SetDefaultValues()
    {
    }

    public override UserControl GetControl()
    {
        return null;
    }

    public override IPluginInfo GetPluginInfo()
    {
        // GetService returns null if the plugin type is not registered.
        return ServiceProvider.GetService<StreetViewPlugin>();
    }

    #endregion

   

    #region Public Properties

    #region GoogleStreetView

    /// <summary>
    /// Gets or sets a value indicating whether  enable show google street view.
    /// </summary>
    [DisplayName("Povolit")]
    [Category("Google Street View")]
    [Description("Povolit Google Street View")]
    public bool EnableGoogleStreetView
    {
        get { return _enableGoogleStreetView; }
        set
        {
            // Raise is called on the event this class redeclares at the end, so subscribers must
            // attach to that event.
            _enableGoogleStreetView = value; PropertyChanged.Raise(() => EnableGoogleStreetView);
        }
    }

    /// <summary>
    /// There is no change notification, so a new key takes effect the next time a URL is built.
    /// </summary>
    [DisplayName("Api Key")]
    [Category("Google Street View")]
    [Description("Je nutné pro využití Google Street View.")]
    public string GoogleStreetViewApiKey { get; set; }

    #endregion

    #region MapyCzPanorama

    /// <summary>
    /// Gets or sets a value indicating whether  enable show Seznam Panorama (Mapy.cz).
    /// </summary>
    [DisplayName("Povolit")]
    [Category("Seznam Panorama")]
    [Description("Povolit Seznam Panorama (Mapy.cz)")]
    public bool EnableMapyCzPanorama
    {
        get => _enableMapyCzPanorama;
        set
        {
            _enableMapyCzPanorama = value;
            // The visibility bindings on the ribbon button and menu item, and the view model's
            // settings handler, react to this notification.
            PropertyChanged.Raise(() => EnableMapyCzPanorama);
        }
    }

    /// <summary>
    /// Like the other key, there is no notification; the panorama view model reads it on each
    /// refresh.
    /// </summary>
    [DisplayName("Api Key")]
    [Category("Seznam Panorama")]
    [Description("Je nutné pro využití Seznam Panorama (Mapy.cz).")]
    public string MapyCzPanoramaApiKey { get; set; }

    #endregion

    #endregion

    /// <summary>
    /// Redeclares the event so the Raise calls above use this class's own list of subscribers.
    /// </summary>
    public override event PropertyChangedEventHandler PropertyChanged;
}
