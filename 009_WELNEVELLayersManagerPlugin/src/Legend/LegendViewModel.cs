/*
 * Provides the map legend as a panel registered with the expander manager and keeps its visibility
 * in IsShowLegend. The view model creates its own LegendUserControl and becomes its DataContext,
 * so the view binds to this class. Services are resolved in OnImportsSatisfied, and
 * InitializeControls uses the expander and shortcut managers, so it needs that callback to have
 * run first.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Esri.ArcGISRuntime.UI.Controls;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.Expander;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.LayersManagerPlugin.Legend;

[ScrutorRegisterAsSingleton<LegendViewModel>]
public class LegendViewModel : ISingletonService, IPartImportsSatisfiedNotification, INotifyPropertyChanged
{
    private readonly LegendUserControl _legendUserControl;
    private readonly IServiceProvider _serviceProvider;
    private IExpanderManager _expanderManager;
    public bool IsShowLegend
    {
        get => _isShowLegend;
        set
        {
            _isShowLegend = value;
            // The change is raised on every set, even when the value is the same.
            PropertyChanged.Raise(() => IsShowLegend);
        }
    }
    private bool _isShowLegend;
    private IMapPlugin _mapPlugin;
    private IShortcutManager _shortcutManager;

    /// <summary>
    /// This reads through to the map plugin on each access, so it has no value to give before
    /// OnImportsSatisfied has set the plugin.
    /// </summary>
    public MapView MapView => _mapPlugin.MapView;

    public LegendViewModel(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
        _legendUserControl = new LegendUserControl();
        _legendUserControl.DataContext = this;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public void OnImportsSatisfied()
    {
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _expanderManager = _serviceProvider.GetService<IExpanderManager>();
        _shortcutManager = _serviceProvider.GetService<IShortcutManager>();
    }

    public void InitializeControls()
    {
        var expander = _expanderManager?.RegisterExpander(_legendUserControl, "Legenda", "/WELNEVEL.LayersManagerPlugin;component/Images/legend32.png", "OthersRibbonTab/SettingsRibbonGroup/");
        // The two-way binding keeps the expander's toggle button and IsShowLegend in step, so the
        // button and the Ctrl+L shortcut change the same state.
        expander.ToggleButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(IsShowLegend)) {Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged});

        // The shortcut flips the current value, so pressing it twice restores the legend's earlier
        // visibility.
        _shortcutManager?.RegisterShortcut(Key.L, ModifierKeys.Control, () => IsShowLegend = !IsShowLegend, "Zobrazení mapové legendy");
    }
}
