/*
 * Kinds of popup element: text, field list, media or Arcade expression. Media is marked obsolete,
 * so code that uses it gets a warning.
 */
using System;
using System.ComponentModel;

namespace WELNEVEL.InfoLayerPlugin.Models;

public enum PopupElementType
{
    [Description("Text")] 
    Text,

    [Description("Seznam polí")] 
    Fields,

    [Obsolete]
    [Description("Multimédia")] Media,

    [Description("Arcade")]
    Expression
}
