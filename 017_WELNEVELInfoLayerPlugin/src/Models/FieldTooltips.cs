/*
 * Kinds of tooltip a field can show: none, phone number or multimedia.
 */
using System.ComponentModel;

namespace WELNEVEL.InfoLayerPlugin.Models;

public enum FieldTooltips
{
    [Description("Žádná")]
    None,
    [Description("Telefonní číslo")]
    Phone,
    [Description("Multimédia")]
    Media
}
