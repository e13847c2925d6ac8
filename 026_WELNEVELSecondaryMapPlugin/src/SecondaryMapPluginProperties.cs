/*
 * Holds the secondary map settings: view extent and animation timings, scale snapping, extent
 * locking, layer tree visibility and a snapshot of the map. The constructor applies the defaults
 * through SetDefaultValues. Of these settings, only IsLayerTreeVisible raises PropertyChanged, so
 * bindings follow changes to it but not to the others. GetPluginInfo resolves the plugin from the
 * service provider.
 */
using System.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Telerik.Windows.Controls;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.SecondaryMapPlugin.Graphics;

namespace WELNEVEL.SecondaryMapPlugin;

/// <summary>
/// Obsahuje a definuje vlastnosti pro konfiguraci plug-inu Sekundarni mapa.
/// </summary>
public class SecondaryMapPluginProperties : CommonProperties
{
    private IPluginInfo _pluginInfo;
    private bool _isLayerTreeVisible;

    public override IPluginInfo GetPluginInfo()
    {
        return ServiceProvider.GetService<SecondaryMapPlugin>();
    }

    /// <summary>
    /// Ovladaci prvek reprezentujici konfiguraci vlastnosti plug-inu v prostredi komponenty Nastaveni aplikace
    /// </summary>
    public override System.Windows.Controls.UserControl GetControl()
    {
        return new SecondaryMapPluginPropertiesControl();
    }

    public override event PropertyChangedEventHandler PropertyChanged;

    public SecondaryMapPluginProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider) : base(logger, serviceProvider)
    {
        SetDefaultValues();
    }

    public override void SetDefaultValues()
    {
        DefaultMapExtent = "-406483, -914484, -926485, -1236842";
        ZoomDuration = 0;
        PanDuration = 0;
        SnapToScale = true;
        IsExtentLocked = false;
        IsLayerTreeVisible = false;
    }

    public bool SnapToScale { get; set; }

    public int PanDuration { get; set; }

    public int ZoomDuration { get; set; }

    public string DefaultMapExtent { get; set; }

    public bool IsExtentLocked { get; set; }

    public bool IsLayerTreeVisible
    {
        get { return _isLayerTreeVisible; }
        set
        {
            _isLayerTreeVisible = value;
            PropertyChanged.Raise(() => IsLayerTreeVisible);
        }
    }

    /// <summary>
    /// Before a save, the view model fills this with the map parsed from its JSON, or with null if
    /// serialization failed. When properties are updated, the view model rebuilds the map from it,
    /// and a null or empty value gives a new blank map.
    /// </summary>
    public object SecondaryMapConfig { get; set; }
}
