/*
 * Code-behind for a user control. It loads the XAML layout and publishes a static list of the
 * property names that go with the control.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace GisPublicContracts.Graphic.Zpv;

/// <summary>
/// Interaction logic for ZpvControl.xaml
/// </summary>
public partial class ZpvControl : UserControl
{
    /// <summary>
    /// Returns a new list of nine property names on every read, so a caller changing the list does
    /// not affect later reads.
    /// </summary>
    public static List<string> BindingProperties => new()
    {
        "NZdrojPv",
        "NcZdrojPv",
        "IZdrojPv",
        "Vydatnost",
        "VydatnostVyznam",
        "Tlak",
        "TlakJednotka",
        "Adresa",
        "Garantovany"
    };

    public ZpvControl()
    {
        InitializeComponent();
    }
}
