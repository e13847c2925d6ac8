/*
 * Turns a list of fire unit map features into WPF menu items, one per feature, for binding as a
 * menu's items. The converter parameter picks the command: "select" binds SelectFireUnitCmd and
 * "move" binds MoveFireUnitCmd, both taken from the shared OrGISStaticInstance view model. Each
 * item shows the feature name and passes the feature itself as the command parameter.
 */
using static GisPublicContracts.Graphic.OrGISProxy;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using WELNEVEL.GisCore.LogHelpers;
using WELNEVEL.OrGISPlugin.ViewModels;
using System.Windows.Controls;
using WELNEVEL.OrGISPlugin.Model.IkisFeatures;

namespace WELNEVEL.OrGISPlugin.Converters;

public class FireUnitMenuItemsConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter,
        CultureInfo culture)
    {
        List<MenuItem> menuItems = new List<MenuItem>();
        // Any other value type, or a parameter other than "select" or "move", yields an empty
        // list; e.g. three features with "move" give three items bound to MoveFireUnitCmd.
        if (value is List<MapFireUnitFeature> mapFireUnitFeatures)
        {
            mapFireUnitFeatures.ForEach(x =>
            {
                if (parameter?.ToString() == "select")
                    menuItems.Add(new MenuItem
                    {
                        Header = x.Name,
                        Command = (OrGISStaticInstance as OrViewModel).SelectFireUnitCmd,
                        CommandParameter = x
                    });
                if (parameter?.ToString() == "move")
                    menuItems.Add(new MenuItem
                    {
                        Header = x.Name,
                        Command = (OrGISStaticInstance as OrViewModel).MoveFireUnitCmd,
                        CommandParameter = x
                    });
            });
        }

        return menuItems;
    }

    public object ConvertBack(object value, Type targetType, object parameter,
        CultureInfo culture)
    {
        // One-way converter: converting back yields null.
        return null;
    }
}
