/*
 * Fills the context menu when it is constructed: a set static GetMenuItems delegate supplies every
 * item, and nothing else is read. Otherwise the array under VoxSirenContextMenuItems in a newly
 * loaded ResourceDictionary.xaml is copied in. A missing key or a non-array value leaves the menu
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GisPublicContracts.Graphic.VoxSiren
{
    public class VoxSirenContextMenu : ContextMenu
    {
        public static Func<List<object>> GetMenuItems { get; set; }

        public VoxSirenContextMenu()
        {
            if (GetMenuItems != null)
            {
                GetMenuItems.Invoke().ForEach(menuItem => Items.Add(menuItem));
                return;
            }

            var resources = new ResourceDictionary() { Source = new Uri("GisPublicContracts;component/Graphic/ResourceDictionary.xaml", UriKind.Relative) };
            var items = resources["VoxSirenContextMenuItems"] as Array;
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
