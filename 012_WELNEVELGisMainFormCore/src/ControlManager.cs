/*
 * Builds the main window's user interface from plugins that dependency injection resolves. Init
 * shows or updates the splash screen and then attaches every menu control to the ribbon, the
 * application menu, the map context menu or a map side panel. After that it hands the main user
 * control and the plugin windows to the dock manager, except map windows, which go into the main
 * grid. Ribbon targets are found by walking a path of control names through items and panels.
 * Controls whose target does not exist yet are retried in later passes, and a final step reorders
 * them by registration index.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.IO;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.WindowComponents;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.GisCore.SplashScreen;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using System.Linq;
using System.Windows.Threading;
using WELNEVEL.Commons.Extensions.SystemExtensions;

namespace WELNEVEL.GisMainFormCore
{
public class ControlManager : IControlManager, ISingletonService
{
        /// <summary>
        /// Resolves all plugin windows, single plugins and menu controls once, at construction.
        /// Distinct drops repeated entries of windows and menu controls by default equality, while
        /// plugins are kept exactly as resolved.
        /// </summary>
        public ControlManager(IServiceProvider serviceProvider, IDockManager dockManager, MainUserControl mainUserControl, IMapContainer mapContainer, AppVersion appVersion, ILogger<ControlManager> logger)
        {
            _dockManager = dockManager;
            _mainUserControl = mainUserControl;
            _pluginWindows = serviceProvider.GetServices<IPluginWindow>().Distinct();
            _plugins = serviceProvider.GetServices<ISinglePlugin>();
            _menuControls = serviceProvider.GetServices<IMenuControl>().Distinct();
            _mapContainer = mapContainer;
            _appVersion = appVersion;
            _logger = logger;
        }

        private readonly ILogger<ControlManager> _logger;
        private readonly IDockManager _dockManager;
        private readonly MainUserControl _mainUserControl;
        private readonly IEnumerable<IPluginWindow> _pluginWindows;
        private readonly IEnumerable<ISinglePlugin> _plugins;
        private readonly IEnumerable<IMenuControl> _menuControls;
        private readonly IMapContainer _mapContainer;
        private readonly AppVersion _appVersion;

        #region IControlManager

        /// <summary>
        /// Init reads this to pick the splash screen's application name, so it has to be set before
        /// Init runs.
        /// </summary>
        public ApplicationType ApplicationType { get; set; }

        /// <summary>
        /// Matches the exact runtime type, so a subclass of type does not match; returns null when
        /// no menu control has that type.
        /// </summary>
        public IMenuControl GetMenuControl(Type type)
        {
            return _menuControls.FirstOrDefault(mc => mc.GetType() == type);
        }

        public void Dispose()
        {
            // Only the resolved single plugins are disposed here, not the windows or the menu
            // controls.
            _plugins.ForEach(p => p.Dispose());
        }

        /// <summary>
        /// If something has already shown the splash window, only its version text is updated, so a
        /// second window is not opened. Menu controls are attached before any window is registered
        /// with the dock manager.
        /// </summary>
        public void Init()
        {
            if (!Splasher.SplashWindowShowed)
            {
                ShowSplashScreen(ApplicationType, _appVersion.Version);
            }
            else
            {
                SetSplasherVersion(_appVersion.Version);
            }
        
            RegisterControls();
            RegisterWindows();
        }

        public static void SetSplasherVersion(string version)
        {
            Splasher.SetVersion(version);
        }
        
        public static void SetSplasherAppName(string appName,string minorText="")
        {
            Splasher.SetAppName(appName, minorText);
        }

        public static void ShowSplashScreen(ApplicationType applicationType,string version="")
        {
            (string AppName, string MinorText) value = GetAppName(applicationType);

            // The image path is the Images folder under whatever APPLICATION_DIRECTORY expands to,
            // and the name and minor text come from GisMainForm.GetAppName for the given type.
            Splasher.ShowSplash(new SplashWindow(new Uri(WELNEVEL.Commons.Extensions.StringExtensions.StringExtensions.EvaluateEnvironmentVariables( "$(APPLICATION_DIRECTORY)/Images/splashScreen.png"), UriKind.RelativeOrAbsolute), false)
            {
                Version = version,
                AppName = value.AppName,
                MinorText= value.MinorText
            });
        }
        private static (string AppName, string MinorText) GetAppName(ApplicationType type)
        {
            return GisMainForm.GetAppName(type);
        }

        /// <summary>
        /// Nothing at all is registered when there is no dock manager. The main control is renamed
        /// first so the loop can skip any plugin window carrying that same name, which would
        /// otherwise be registered a second time.
        /// </summary>
        private void RegisterWindows()
        {
            if (_dockManager != null)
            {
                _mainUserControl.Name = "MainUserControl";
                _dockManager.RegisterWindow(_mainUserControl);
                if (_pluginWindows != null)
                {
                    foreach (var w in _pluginWindows)
                    {
                        if (w.Name != _mainUserControl.Name)
                        {
                            if (w.IsMap) //map control will child of mainUserControl.MainGrid
                            {
                                _mainUserControl.MainGrid.Children.Add(w as Control);
                            }
                            else
                            {
                                _dockManager.RegisterWindow(w);
                            }
                        }
                    }
                }
            }
        }

        #region menu controls
        /// <summary>
        /// Attaches controls in passes and returns the ones that could not be placed. Controls
        /// whose target is missing go into result, and if the pass attached anything the method
        /// recurses on that shorter list. For example, with [B, A] where B's ribbon path runs
        /// through a group that A adds, pass one defers B and attaches A, and pass two finds A's
        /// group and attaches B. A pass that attaches nothing ends the recursion, and an empty list
        /// returns an empty result.
        /// </summary>
        protected IEnumerable<MenuControl> AttacheMenuControl(IEnumerable<IMenuControl> list)
        {
            bool attached = false;
            var result = new List<MenuControl>();
       
            foreach (MenuControl icp in list)
            {
                FrameworkElement parent = null;

                switch (icp.Registration.MenuType)
                {
                    case MenuControlType.Ribbon:
                        parent = GetRibbonParentControl(icp);
                        break;
                    case MenuControlType.ApplicationMenu:
                        parent = _mainUserControl.AppRibbon.ApplicationMenu;
                        break;
                    case MenuControlType.Context:
                        parent = _mapContainer.MapContextMenu;
                        break;
                    case MenuControlType.LeftPanel:
                        // A rooted path places the control straight onto the left border panel.
                        // Otherwise the first path element must name a RadExpander there whose
                        // content is a StackPanel. If no such expander exists yet, the break
                        // leaves parent null and the control is retried in the next pass.
                        if (MenuControl.IsRooted(icp.Registration.Path))
                        {
                            _mapContainer.LeftBorderPanel.Children.Add(icp.Control);
                            attached = true;
                            continue;
                        }
                        else
                        {
                            var p = MenuControl.PathElements(icp.Registration.Path).First();
                            StackPanel stackPanel = null;
                            // If several expanders match, the last one wins.
                            foreach (FrameworkElement panel in _mapContainer.LeftBorderPanel.Children)
                            {
                                if (panel.Name.Equals(p) && panel is RadExpander)
                                {
                                    if ((panel as RadExpander).Content is StackPanel sp)
                                    {
                                        stackPanel = sp;
                                    }
                                }
                            }

                            if (stackPanel != null)
                            {
                                stackPanel.Children.Add(icp.Control);
                                attached = true;
                                continue;
                            }
                        }
                        break;
                    case MenuControlType.MinimalizeLeftPanel:
                        // These panels need no lookup, so the control is added directly and
                        // continue skips the shared parent handling below.
                        _mapContainer.MinimalizeLeftBorderedPanel.Children.Add(icp.Control);
                        attached = true;
                        continue;
                    case MenuControlType.RightPanel:
                        _mapContainer.RightPanel.Children.Add(icp.Control);
                        attached = true;
                        continue;
                    case MenuControlType.TopPanel:
                        _mapContainer.TopPanel.Children.Add(icp.Control);
                        attached = true;
                        continue;
                    case MenuControlType.BottomPanel:
                        _mapContainer.CenterBottomPanel.Children.Add(icp.Control);
                        attached = true;
                        continue;
                    case MenuControlType.ContextualGroup:
                        // A contextual-group entry whose control is not a RadRibbonContextualGroup
                        // falls through with a null parent and stays in the unattached list.
                        if (icp.Control is Telerik.Windows.Controls.RadRibbonContextualGroup)
                        {
                            _mainUserControl.AppRibbon.ContextualGroups.Add(icp.Control as Telerik.Windows.Controls.RadRibbonContextualGroup);
                            attached = true;
                            continue;
                        }
                        break;
                    default:
                        // One unknown menu type aborts the whole attach run, including the
                        // controls not yet processed.
                        throw new ApplicationException("Unknown MenuType: " + icp.Registration.MenuType);
                }

                if (parent == null)
                {
                    result.Add(icp);
                }
                else
                {
                    // A control whose name already resolves from the parent is not added again and
                    // a warning is logged. It still counts as attached, so it is not retried in
                    // later passes.
                    if (parent.FindName(icp.Control.Name) == null)
                    {
                        if (parent is ItemsControl parentControl)
                        {
                            parentControl.Items.Add(icp.Control);
                        }
                        else if (parent is Panel panelP)
                        {
                            panelP.Children.Add(icp.Control);
                        }
                    }
                    else
                    {
                        _logger.LogWarning("The menu cotrol '" + icp.Control.Name + "' is defined more than once");
                    }

                    attached = true;
                }
            }

            return attached ? AttacheMenuControl(result) : result;
        }
        /// <summary>
        /// Within an items control the control is inserted at position when that is below the
        /// current count and appended otherwise: with 3 items, position 5 appends it as the fourth.
        /// A panel gets position unchanged. If the path resolves to nothing, nothing happens.
        /// </summary>
        public void AttacheRibbonControl(Control control, string path, int position)
        {
            var parent = GetRibbonControl(path);

            if (parent != null)
            {
                if (parent is ItemsControl c)
                {
                    if (c.Items.Count > position)
                    {
                        c.Items.Insert(position, control);
                    }
                    else
                    {
                        c.Items.Add(control);
                    }
                }
                else if (parent is Panel panelP)
                {
                    panelP.Children.Insert(position, control);
                }
            }
        }

        public void AttacheMapMenuItem(System.Windows.Controls.MenuItem menuItem, int position)
        {
            _mapContainer.MapContextMenu.Items.Insert(position, menuItem);
        }

        #endregion

        #region menu parent

        public FrameworkElement GetRibbonParentControl(MenuControl parent)
        {
            parent.ThrowIfNull(() => parent);
            return GetRibbonControl(parent.Registration.Path);
        }

        /// <summary>
        /// Walks the path elements one at a time, each element looked up under the result of the
        /// previous one. For a non-rooted path the first element is searched recursively anywhere
        /// below the ribbon, and later elements only among direct children. A rooted path starts at
        /// the ribbon, so even its first element must be a direct item. The walk stops with null at
        /// the first missing element. An empty path gives the ribbon when rooted and null
        /// otherwise.
        /// </summary>
        public FrameworkElement GetRibbonControl(string path)
        {
            FrameworkElement parent = null;

            if (MenuControl.IsRooted(path))
            {
                parent = _mainUserControl.AppRibbon;
            }

            foreach (var p in MenuControl.PathElements(path))
            {
                parent = GetControlByName(p, parent, parent == null);
                if (parent == null)
                {
                    break;
                }
            }

            return parent;
        }

        /// <summary>
        /// Depth-first search where the first match wins. It descends only through
        /// ItemsControl.Items and Panel.Children, so a parent of any other kind yields null. With
        /// no parent it starts at the ribbon and first checks the ribbon's own name. Recursive
        /// calls always search recursively.
        /// </summary>
        private FrameworkElement GetControlByName(string name, FrameworkElement parent = null, bool recursive = true)
        {
            if (name == null)
            {
                return null;
            }

            if (parent == null)
            {
                parent = _mainUserControl.AppRibbon;

                if (parent.Name == name)
                {
                    return parent;
                }
            }

            FrameworkElement res = null;

            if (parent is ItemsControl)
            {
                foreach (var item in (parent as ItemsControl).Items)
                {
                    if (item is FrameworkElement element)
                    {
                        var c = item as FrameworkElement;
                        
                        if (c.Name == name)
                        {
                            res = c;
                        }
                        else if (recursive)
                        {
                            res = GetControlByName(name, item as FrameworkElement);
                        }

                        if (res != null)
                        {
                            break;
                        }
                    }
                }
            }
            else if (parent is Panel)
            {
                foreach (var item in (parent as Panel).Children)
                {
                    if (item is FrameworkElement element)
                    {
                        var c = item as FrameworkElement;
                        
                        if (c.Name == name)
                        {
                            res = c;
                        }
                        else if (recursive)
                        {
                            res = GetControlByName(name, item as FrameworkElement);
                        }

                        if (res != null)
                        {
                            break;
                        }
                    }
                }
            }

            return res;
        }

        #endregion

        /// <summary>
        /// Runs synchronously on the ribbon's dispatcher. Sorting by path and then by index fixes
        /// the attach order, so controls sharing a parent are appended in ascending Index before
        /// the corrections below.
        /// </summary>
        private void RegisterControls()
        {
            if (_menuControls != null)
            {
                _mainUserControl.AppRibbon.Dispatcher.Invoke(() =>
                {
                    var sortedItems = _menuControls.OrderBy(c => c.Registration.Path).ThenBy(c => c.Registration.Index).ToArray();
                    var notAtteched = AttacheMenuControl(sortedItems);
                    if (notAtteched.Any())
                    {
                        var names = string.Join(",",
                            notAtteched.Select(c => c.GetType().Name).ToArray());
                        _logger.LogWarning("The next menu control was not atteched: '" + names + "'");
                    }
                    
                    // Groups controls by the parent they ended up under. The ribbon's own items
                    // are skipped, and unattached controls have a null parent, which is not an
                    // ItemsControl, so their group is ignored.
                    sortedItems.GroupBy(m => m.Control.Parent).ForEach(g =>
                    {
                        if (g.Key == _mainUserControl.AppRibbon)
                        {
                            return;
                        }

                        if (g.Key is ItemsControl)
                        {
                            // Example for the move to the end: in a group of 3 with Index values
                            // 0, 1 and 7, only 7 exceeds 3, so that control is removed and
                            // re-added last. Several such controls end up in ascending Index
                            // order.
                            FrameworkElement parent = g.Key as ItemsControl;

                            // move items with an index greater than the group size to the end
                            g.Where(c => c.Registration.Index > g.Count()).OrderBy(c => c.Registration.Index)
                                .ForEach(c =>
                                {
                                    if (parent is ItemsControl)
                                    {
                                        (parent as ItemsControl).Items.Remove(c.Control);
                                        (parent as ItemsControl).Items.Add(c.Control);
                                    }
                                    else if (parent is Panel)
                                    {
                                        (parent as Panel).Children.Remove(c.Control);;
                                        (parent as Panel).Children.Add(c.Control);
                                    }
                                });

                            // sort items prefix with negative index and fix it
                            g.Where(c => c.Registration.Index < 0).ForEach(c =>
                            {
                                if (parent is ItemsControl)
                                {
                                    (parent as ItemsControl).Items.Remove(c.Control);
                                    // Negative indices count back from the group size: with 5
                                    // controls in the group, -1 gives position 4 and -2 gives
                                    // position 3. The position applies to the parent's whole item
                                    // list, which matches the group only when the parent holds
                                    // nothing else.
                                    int position = g.Count() + c.Registration.Index;
                                    (parent as ItemsControl).Items.Insert(position, c.Control);
                                }
                                else if (parent is Panel)
                                {
                                    (parent as Panel).Children.Remove(c.Control);
                                    int position = g.Count() + c.Registration.Index;
                                    (parent as Panel).Children.Insert(position, c.Control);
                                }
                            });
                        }
                    });
                });
            }
        }


        #region ContentRendered
        public void ContentRendered()
        {
        }

        #endregion

        #region ActiveTab

        /// <summary>
        /// Name of the first selected RadRibbonTab among the ribbon's items. Null when the control,
        /// the ribbon or its items are missing, or when no tab is selected.
        /// </summary>
        public string ActiveTab => _mainUserControl?.AppRibbon?.Items?.Cast<object>()
            .Select(item => new { item, radRibbonTab = item as RadRibbonTab })
            .Where(c => c.radRibbonTab != null && c.radRibbonTab.IsSelected)
            .Select(c => c.radRibbonTab.Name).FirstOrDefault();


        #endregion

        #region CollapsedRibbonIsMinimized

        /// <summary>
        /// Reports false rather than failing when there is no ribbon.
        /// </summary>
        public bool CollapsedRibbonIsMinimized => _mainUserControl?.AppRibbon!=null && _mainUserControl.AppRibbon.IsMinimized;

        #endregion

        #endregion
}
}
