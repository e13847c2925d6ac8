/*
 * Exposes ActivePpl, true while either the Ppl view model or the routes view model reports an
 * active state, and binds the Ppl ribbon contextual group's IsActive plus the Ppl tab's Visibility
 * and IsSelected to it. OnImportsSatisfied resolves both view models from the service provider and
 * must run before ActivePpl is read. Because ActivePpl is computed and the bindings are OneWay,
 * the UI updates only when PropertyChangedRaise is called.
 */
using WELNEVEL.OrGISPlugin.MenuItems.Ppl;
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore;
using System.ComponentModel;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

using WELNEVEL.GisCore.ScrutorInterfaces;
using Microsoft.Extensions.DependencyInjection;

namespace WELNEVEL.OrGISPlugin.Ppl;

public class SharedPplViewModel : INotifyPropertyChanged, IPartImportsSatisfiedNotification
{
    private PplViewModel _pplViewModel;
    private PplRoutesViewModel _pplRoutesViewModel;
    private readonly IServiceProvider _serviceProvider;

    public bool ActivePpl => _pplViewModel.ActiveStatePll || _pplRoutesViewModel.ActiveStupenJpo;

    public SharedPplViewModel(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// A control that is missing or of another type is skipped; IsSelected is bound only when the
    /// tab was found.
    /// </summary>
    public void InitializeControls(IControlManager controlManager)
    {
        RadRibbonContextualGroup? group = controlManager.GetMenuControl(typeof(PplContextualGroup)).Control as RadRibbonContextualGroup;
        group?.SetBinding(RadRibbonContextualGroup.IsActiveProperty, new Binding(nameof(ActivePpl)) { Source = this, Mode = BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

        RadRibbonTab? rrt = controlManager.GetMenuControl(typeof(PplRibbonTab)).Control as RadRibbonTab;
        rrt?.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(ActivePpl)) { Source = this, Mode = BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new BooleanToVisibilityConverter() });

        if (rrt == null) return;
        rrt.SetBinding(RadRibbonTab.IsSelectedProperty, new Binding(nameof(ActivePpl)) { Source = this, Mode = BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
    }

    /// <summary>
    /// Call after either view model's active state changes so the ribbon bindings re-read
    /// ActivePpl.
    /// </summary>
    public void PropertyChangedRaise()
    {
        PropertyChanged.Raise(() => ActivePpl);
    }

    public void OnImportsSatisfied()
    {
        _pplViewModel = _serviceProvider.GetService<PplViewModel>();
        _pplRoutesViewModel = _serviceProvider.GetService<PplRoutesViewModel>();
    }
}
