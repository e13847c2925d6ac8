/*
 * Holds the OSOS plugin's configurable settings: NIS service endpoints, sender identity, refresh
 * interval, request timeout, enable flag and notification target. The constructor applies defaults
 * through SetDefaultValues, which the host can call again to reset them. Only IsEnabledOsos raises
 * PropertyChanged when set; the other settings are plain auto-properties that notify no listener.
 */
using System.ComponentModel;

using Microsoft.Extensions.Logging;

using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginComponents;

using System;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;

namespace WELNEVEL.OSOSPlugin;

public class OSOSPluginProperties : CommonProperties
{
    private bool _isEnabledOsos;

    public OSOSPluginProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider)
        : base(logger, serviceProvider)
    {
        // Runs after the base constructor, so each setting holds a value before the host reads it.
        SetDefaultValues();
    }

    public override void SetDefaultValues()
    {
        SosUrl = string.Empty;
        SosVersionUrl = string.Empty;
        NisDvUrl = string.Empty;
        IdOdesilatel = "00000000-0000-0000-0000-000000000000";
        KodOdesilatel = string.Empty;
        // The value is in seconds, per the [s] unit in the description, so the default refreshes
        // every half minute.
        SosTimerInterval = 30;
        IsEnabledOsos = true;
        // The value is in milliseconds, so the default lets each request take up to 3 seconds.
        WebRequestTimeout = 3000;
        NotificationOsos = NotificationTargetEnum.Log;
    }

    public override IPluginInfo GetPluginInfo()
    {
        // Resolves the plugin from the service provider. The result is null when ServiceProvider
        // is null or OSOSPlugin is not registered.
        return ServiceProvider?.GetService<OSOSPlugin>();
    }

    public override UserControl GetControl()
    {
        // Supplies no custom editor control for these settings.
        return null;
    }

    #region Implementation of properties

    [DisplayName("Url služby - getZakres")]
    [Category("Základní")]
    [Description("Endpoint pro službu NIS /getZakresOpSituace")]
    public string SosUrl { get; set; }

    [DisplayName("Url služby - getList")]
    [Category("Základní")]
    [Description("Endpoint pro službu NIS /getListOpSituace")]
    public string SosVersionUrl { get; set; }

    [DisplayName("Url SOAP služby - DV")]
    [Category("Základní")]
    [Description("Endpoint pro službu NIS DatovaVetaService")]
    public string NisDvUrl { get; set; }

    [DisplayName("Id")]
    [Category("Odesílatel")]
    [Description("ID (UUID) odesílatele")]
    public string IdOdesilatel { get; set; }

    [DisplayName("Kód")]
    [Category("Odesílatel")]
    [Description("Kód odesílatele")]
    public string KodOdesilatel { get; set; }

    [DisplayName("Časovač")]
    [Category("Základní")]
    [Description("Časová perioda pro automatickou obnovu aktuální stavu OSOS [s]")]
    public int SosTimerInterval { get; set; }

    [DisplayName("Povolit plugin OSOS")]
    [Category("Základní")]
    [Description("")]
    public bool IsEnabledOsos
    {
        get => _isEnabledOsos;
        // PropertyChanged is raised on every assignment, even when the value is unchanged, so
        // listeners may be notified repeatedly.
        set
        {
            _isEnabledOsos = value;
            PropertyChanged.Raise(() => IsEnabledOsos);
        }
    }


    [DisplayName("Timeout")]
    [Category("Základní")]
    [Description("Timeout dotazu na OSOS v milisekundách")]
    public int WebRequestTimeout { get; set; }

    [DisplayName("Notifikace")]
    [Category("Základní")]
    [Description("")]
    public NotificationTargetEnum NotificationOsos { get; set; }

    /// <summary>
    /// This override is the event the IsEnabledOsos setter raises.
    /// </summary>
    public override event PropertyChangedEventHandler PropertyChanged;

    #endregion
}
