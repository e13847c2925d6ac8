/*
 * Stores the plugin settings: whether notices are on, the feature-layer and SQL query
 * configurations, and the throttle time that the view model passes to its timer. The constructor
 * applies the defaults, so both lists start empty rather than null. Only EnabledAutoNotice raises
 * PropertyChanged, which lets the ribbon toggle's two-way binding track it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using Microsoft.Extensions.Logging;
using WELNEVEL.AutoNoticePlugin.Model;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.InfoSqlUtils.Model;

namespace WELNEVEL.AutoNoticePlugin;

public class AutoNoticePluginProperties : GisCore.CommonProperties.CommonProperties, INotifyPropertyChanged
{
    private bool _enabledAutoNotice;
    public AutoNoticePluginProperties(ILogger<GisCore.CommonProperties.CommonProperties>? logger,
        IServiceProvider? serviceProvider) : base(logger, serviceProvider)
    {
        SetDefaultValues();
    }

    public override event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Each call returns a new editor control instance.
    /// </summary>
    public override UserControl GetControl()
    {
        return new AutoNoticePluginPropertiesControl();
    }

    public override void SetDefaultValues()
    {
        EnabledAutoNotice = false;
        Features = new();
        Sqls = new();
        // The view model's first timer uses this 200. PropertiesUpdated later rebuilds the timer
        // with whatever value is current at that time.
        QueryThrottleTime = 200;
    }

    public int QueryThrottleTime { get; set; }
    public List<FeatureInfo> Features { get; set; } 
    public bool EnabledAutoNotice
    {
        get => _enabledAutoNotice;
        set
        {
            _enabledAutoNotice = value;
            PropertyChanged?.Raise(() => EnabledAutoNotice);
        }
    }

    public List<SqlInfo> Sqls { get; set; }

}
