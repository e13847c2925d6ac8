/*
 * A context menu that fills itself when it is constructed. If the static GetMenuItems delegate is
 * set, it takes the items from that delegate. Otherwise it loads the assembly's shared resource
 * dictionary and adds the elements of its ZpvContextMenuItems array.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GisPublicContracts.Graphic.Zpv;

public class ZpvContextMenu : ContextMenu
{
    /// <summary>
    /// Static, so it applies to every menu created after it is assigned. It must be set before
    /// construction to take effect.
    /// </summary>
    public static Func<List<object>> GetMenuItems { get; set; }

    public ZpvContextMenu()
    {
        if (GetMenuItems != null)
        {
            // Calls the delegate once per menu, and the return means the resource dictionary is
            // never loaded.
            GetMenuItems().ForEach(menuItem => Items.Add(menuItem));
            return;
        }

        // A new ResourceDictionary is created from the relative pack URI each time a menu is built
        // this way.
        var sharedResourceDictionary = new ResourceDictionary { Source = new Uri("GisPublicContracts;component/Graphic/ResourceDictionary.xaml", UriKind.Relative) };

        // If the key is missing or its value is not an array, the is-check fails and the menu
        // stays empty.
        if (sharedResourceDictionary["ZpvContextMenuItems"] is Array menuItems)
            foreach (var menuItem in menuItems)
                Items.Add(menuItem);
    }
}
