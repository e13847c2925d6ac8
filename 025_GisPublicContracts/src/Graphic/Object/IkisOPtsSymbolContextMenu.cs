/*
 * Fills an object context menu when it is built. If GetMenuItems is set, it supplies every item;
 * otherwise the array under "IkisOPtsSymbolContextMenuItems" in the shared XAML dictionary is
 * copied in.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GisPublicContracts.Graphic.Object
{
    /// <summary>
    /// Context menu for objects. Items come from GetMenuItems if it is set, otherwise from the shared resource
    /// dictionary.
    /// </summary>
    public class IkisOPtsSymbolContextMenu : ContextMenu
    {
        /// <summary>
        /// One delegate shared by all instances. It is read only at construction, so setting it
        /// later changes only menus built afterwards.
        /// </summary>
        public static Func<List<object>> GetMenuItems { get; set; }

        public IkisOPtsSymbolContextMenu()
        {
            if (GetMenuItems != null)
            {
                GetMenuItems.Invoke().ForEach(menuItem => Items.Add(menuItem));
                return;
            }

            // The dictionary is loaded anew for each menu built without the delegate.
            var resources = new ResourceDictionary() { Source = new Uri("GisPublicContracts;component/Graphic/ResourceDictionary.xaml", UriKind.Relative) };
            // A missing key or a value that is not an array gives null, which leaves the menu
            // empty.
            var items = resources["IkisOPtsSymbolContextMenuItems"] as Array;
            if (items != null)
            {
                for (var i = 0; i < items.Length; ++i)
                {
                    Items.Add(items.GetValue(i));
                }
            }
        }
    }
}
