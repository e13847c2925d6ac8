/*
 * Plugin property set that holds an observable collection of SAPOr items. The constructor calls
 * SetDefaultValues, so every new instance starts with an empty collection. Replacing the
 * collection through the setter raises PropertyChanged so that bound views pick up the new
 * instance.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using System;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.OrGISPlugin.Model.SAPFeature;


namespace WELNEVEL.OrGISPlugin;

public class SAPProperties : CommonProperties
{
    private ObservableCollection<SAPOr> _sapOrs;
    public override event PropertyChangedEventHandler PropertyChanged;


    public override IPluginInfo GetPluginInfo()
    {
        return null;
    }

    public override UserControl GetControl()
    {
        return null;
    }

    public override void SetDefaultValues()
    {
        SAPOrs = new ObservableCollection<SAPOr>();

    }

    public ObservableCollection<SAPOr> SAPOrs
    {
        get => _sapOrs;
        set
        {
            _sapOrs = value;
            // The expression passes the property name SAPOrs to the extension that raises the
            // event.
            PropertyChanged.Raise(() => SAPOrs);
        }
    }

    public SAPProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider) : base(logger,
        serviceProvider)
    {
        SetDefaultValues();
    }
}
