/*
 * Creates ExpanderControl instances for callers, places each one's expander in the map's right
 * panel and its toggle button on the ribbon, and optionally adds a map context-menu entry tied to
 * that button. Controls get increasing ids, and the manager re-raises their state, load and resize
 * events tagged with that id. Text containing "Hledat" goes first, text containing "Info" goes
 * next, and everything else is appended.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using WELNEVEL.GisCore.Expander;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.GisMainFormCore.ExpanderControler;

using MenuItem = System.Windows.Controls.MenuItem;

public class ExpanderManager : IExpanderManager, ISingletonService
{
    private readonly IMapContainer _mapContainer;
    private readonly ControlManager _controlManager;

    /// <summary>
    /// Kept in the same order as the expanders inserted into RightPanel, so its indexes match the
    /// ones used there.
    /// </summary>
    private readonly List<ExpanderControl> _expanderControls;

    private int _lastId;

    public ExpanderManager(IMapContainer mapContainer, ControlManager controlManager)
    {
        _mapContainer = mapContainer;
        _controlManager = controlManager;

        _expanderControls = new List<ExpanderControl>();
    }


    public IExpanderManager.ExpanderData RegisterExpander(
        FrameworkElement content,
        string expanderText,
        string imageUri,
        string ribbonButtonPath,
        int ribbonPosition,
        int windowWidth,
        int windowHeight,
        Tuple<string, int> mapContextMenu = null
    )
    {
        // Incremented before use, so the first id is 1 and every registration gets a new id, which
        // is also returned in ExpanderData.
        _lastId++;

        var control = new ExpanderControl(_lastId, content, expanderText, imageUri, windowWidth, windowHeight);

        //Hledat ->zacatek
        if (expanderText.Contains("Hledat"))
        {
            _expanderControls.Insert(0, control);
            _mapContainer.RightPanel.Children.Insert(0, control.Expander);
        }

        //Info -> zacatek nebo po Hledat
        else if (expanderText.Contains("Info"))
        {
            // Goes at index 1 only when the first control's text is exactly "Hledat"; otherwise it
            // takes index 0, ahead of all others.
            if (_expanderControls.Count > 0 && _expanderControls[0]?.ExpanderText == "Hledat")
            {
                _expanderControls.Insert(1, control);
                _mapContainer.RightPanel.Children.Insert(1, control.Expander);
            }
            else
            {
                _expanderControls.Insert(0, control);
                _mapContainer.RightPanel.Children.Insert(0, control.Expander);
            }
        }
        else
        {
            _expanderControls.Add(control);
            // Inserts at the list count, which is the end of Children: RightPanel holds one other
            // child, the shortcut help panel (HelpExpander) that GisMainForm.Init places before this.
            _mapContainer.RightPanel.Children.Insert(_expanderControls.Count, control.Expander);
        }


        _controlManager.AttacheRibbonControl(control.RibbonButton, ribbonButtonPath, ribbonPosition);

        MenuItem item = null;
        // Only a non-blank Item1 enables the menu entry; Item2 is passed on as its position, and
        // otherwise item stays null in the returned data.
        if (!string.IsNullOrWhiteSpace(mapContextMenu?.Item1))
        {
            item = new MenuItem
            {
                Header = expanderText,
                Icon = new Image
                {
                    Source = new BitmapImage(new Uri(imageUri, UriKind.RelativeOrAbsolute))
                }
            };

            // The one-way binding makes the item's check mark follow the ribbon button; changes on
            // the item are not written back through this binding.
            item.SetBinding(MenuItem.IsCheckedProperty, new Binding("IsChecked")
            {
                Source = control.RibbonButton,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Mode = BindingMode.OneWay
            });

            _controlManager.AttacheMapMenuItem(item, mapContextMenu.Item2);
        }

        control.ControlStateChanged += (object sender, EventArgs args) =>
        {
            if (sender is ExpanderControl c)
            {
                // Listeners get the control's id and whether its content is now in a window.
                ControlStateChanged?.Invoke(c.Id, c.ShowWindow);
            }
        };
        // Load and resize are forwarded only when both window dimensions are positive; state
        // changes are always forwarded.
        if (windowWidth > 0 && windowHeight > 0)
        {
            control.WindowLoaded += (object sender, EventArgs args) =>
            {
                if (sender is ExpanderControl c)
                {
                    WindowLoaded?.Invoke(c.Id);
                }
            };

            control.WindowSizeChanged += (object sender, EventArgs args) =>
            {
                if (sender is ExpanderControl c)
                {
                    WindowSizeChanged?.Invoke(c.Id, args);
                }
            };
        }

        var expanderData =
            new IExpanderManager.ExpanderData(_lastId, control.RibbonButton, item, control.RadBusyIndicator);

        return expanderData;
    }

    public event ControlStateChangedHandler ControlStateChanged;
    public event WindowLoadedHandler WindowLoaded;
    public event WindowSizeChangedHandler WindowSizeChanged;
}
