/*
 * Fills a context menu for camp features when it is constructed. Its items come from the static
 * GetMenuItems delegate when that is set, otherwise from the CampContextMenuItems array in the
 * shared resource dictionary. The delegate must be assigned before a menu is created to affect it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GisPublicContracts.Graphic.Camp
{
    public class CampContextMenu : ContextMenu
    {
        public static Func<List<object>> GetMenuItems { get; set; }

        public CampContextMenu()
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
                // A missing key, or a value that is not an array, leaves the menu with no items.
                var menuItems = resources["CampContextMenuItems"] as Array;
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
