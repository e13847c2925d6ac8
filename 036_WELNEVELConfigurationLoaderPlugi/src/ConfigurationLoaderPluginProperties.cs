/*
 * Defines the plugin's property set: one boolean, ShowConfigTabInOperator, described by display
 * name, description and category attributes. Its default is false, applied through
 * SetDefaultValues from the constructor. GetControl returns null, so no custom control is
 * supplied. GetPluginInfo resolves ConfigurationLoaderPlugin from the service provider.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using System.Windows.Controls;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;

namespace WELNEVEL.ConfigurationLoaderPlugin;

public class ConfigurationLoaderPluginProperties : CommonProperties, INotifyPropertyChanged
{
    /// <summary>
    /// Declared here so Raise in this class uses this event.
    /// </summary>
    public override event PropertyChangedEventHandler? PropertyChanged;

    private bool _showConfigTabInOperator;

    [DisplayName("Zobrazit")]
    [Description("Zobrazovat tab Konfiogurace v RalriroGis.")]
    [Category("Základní")]
    public bool ShowConfigTabInOperator
    {
        get => _showConfigTabInOperator;
        set
        {
            _showConfigTabInOperator = value;
            PropertyChanged.Raise(() => ShowConfigTabInOperator);
        }
    }

    public ConfigurationLoaderPluginProperties(ILogger<CommonProperties> logger, System.IServiceProvider serviceProvider) :
        base(logger, serviceProvider)
    {
        // Defaults are applied on construction, so each new instance starts with the tab flag
        // false.
        SetDefaultValues();
    }

    public override UserControl GetControl()
    {
        return null;
    }

    public override void SetDefaultValues()
    {
        ShowConfigTabInOperator = false;
    }

    public override IPluginInfo GetPluginInfo()
    {
        return ServiceProvider.GetService<ConfigurationLoaderPlugin>();
    }
}
