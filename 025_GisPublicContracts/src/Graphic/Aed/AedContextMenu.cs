/*
 * Fills a context menu for AED features when it is constructed, taking its items from the static
 * GetMenuItems delegate if one is set and otherwise from the AedContextMenuItems array in the
 * assembly's shared resource dictionary.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GisPublicContracts.Graphic.Aed
{
    public class AedContextMenu : ContextMenu
    {
        /// <summary>
        /// Shared by every instance and called once per new menu. WPF does not let one control sit
        /// in two menus at the same time, so the delegate should return new items on each call.
        /// </summary>
        public static Func<List<object>> GetMenuItems { get; set; }

        public AedContextMenu()
        {
            if (GetMenuItems != null)
            {
                GetMenuItems().ForEach(menuItem => this.Items.Add(menuItem));
            }
            else
            {
                var resources = new ResourceDictionary
                {
                    Source = new Uri("GisPublicContracts;component/Graphic/ResourceDictionary.xaml", UriKind.Relative)
                };
                // If the key is missing or its value is not an array, the menu is left empty.
                var menuItems = resources["AedContextMenuItems"] as Array;
                if (menuItems != null)
                {
                    for (int i = 0; i < menuItems.Length; i++)
                    {
                        this.Items.Add(menuItems.GetValue(i));
                    }
                }
            }
        }
    }
}
