/*
 * Holds the user-editable settings for traffic messages: refresh interval in minutes, service URL,
 * notification target, optional proxy URL and an enable flag. The constructor calls
 * SetDefaultValues, so a new instance starts disabled, with a 60-minute interval and no proxy. The
 * attributes supply the label, category and tooltip text for a property editor. Only IsEnabled
 * raises PropertyChanged. The view model reacts to saved changes through CommonPropertiesUpdated
 * instead.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;


namespace JsdiPlugin;

public class JsdiPluginProperties : CommonProperties, INotifyPropertyChanged
{
    public override event PropertyChangedEventHandler PropertyChanged;

    public JsdiPluginProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider) : base(logger,
        serviceProvider)
    {
        SetDefaultValues();
    }

    // connecting a plugin object with properties object
    public override IPluginInfo GetPluginInfo()
    {
        // Links these settings to the plugin instance from the container. The result is null when
        // ServiceProvider is null or the plugin is not registered.
        return ServiceProvider?.GetService<JsdiPlugin>();
    }

    public override UserControl GetControl()
    {
        // There is no custom settings control; returning null leaves editing to the generic
        // property grid.
        return null;
    }

    public override void SetDefaultValues()
    {
        // Minutes, not milliseconds: the view model converts with TimeSpan.FromMinutes, so 60
        // becomes 3,600,000 ms.
        JsdiInterval = 60;
        JsdiURL =
            @"http://jsdi.traffic-server.example/services/pgs?SERVICE=WFS&REQUEST=GetFeature&TYPENAME=jsdi:msg&OUTPUTFORMAT=json&SRSNAME=EPSG:5514";
        JsdiTypeNotification = NotificationTargetEnum.PopupModal;
        // An empty or blank proxy makes WebRequestHelper connect directly.
        ProxServerUrl = String.Empty;

        // This overrides the field initializer's true, so a fresh instance is disabled until the
        // user turns it on.
        IsEnabled = false;
    }

    [DisplayName("Interval obnovy JSDI [min]")]
    [Category("Základní")]
    [Description("Interval automatického stažení dopravní situace v minutách")]
    public int JsdiInterval{ get; set; }
    
    [DisplayName("URL služby JSDI")]
    [Category("Základní")]
    [Description("URL služby poskytující dopravní informace z JSDI")]
    public string JsdiURL { get; set; }
    
    [DisplayName("Notifikace o stáhnutí nových JSDI")]
    [Category("Základní")]
    [Description("Zobrazení zprávy o nových JSDI zpráv.")]
    public NotificationTargetEnum JsdiTypeNotification { get; set; }
    
    [DisplayName("URL adresa proxy serveru")]
    [Category("Základní")]
    [Description("")]
    public string ProxServerUrl { get; set; }

    private bool _isEnabled = true;
    [DisplayName("Povolit")]
    [Category("Základní")]
    [Description("Povolit načítání JSDI ze serveru Geoportex")]
    public bool IsEnabled 
    {
        get => _isEnabled;
        set
        {
            _isEnabled = value;
            // Raised on every set, even when the value does not change.
            PropertyChanged.Raise(() => IsEnabled);
        }
    }
}
