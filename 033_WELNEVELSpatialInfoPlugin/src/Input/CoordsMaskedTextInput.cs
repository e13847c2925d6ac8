/*
 * Turns pasted clipboard text into the digit string the coordinate mask expects, and sets the
 * linked view model's coordinate type to match. Text containing both E and N is read as a degree
 * pair. Any other text must be two space-separated numbers, and their signs choose SJTSKN or
 * SJTSK.
 */
using System.Text.RegularExpressions;
using System.Windows;
using Telerik.Windows.Controls;
using WELNEVEL.SpatialInfoPlugin.Models;
using WELNEVEL.SpatialInfoPlugin.ViewModels;

namespace WELNEVEL.SpatialInfoPlugin.Input;

public class CoordsMaskedTextInput : RadMaskedTextInput
{
    public FindCoordsViewModel? FindCoordsViewModel { get; set; }

    protected override void HandlePaste()
    {
        // Clears the field first, so a paste with no view model, or with text that matches neither
        // form, leaves it empty.
        Value = string.Empty;
        if (FindCoordsViewModel == null)
        {
            return;
        }

        string text = Clipboard.GetText();
        if (text.Contains("E") && text.Contains("N"))
        {
            // Strips separators, hemisphere letters and degree marks. For example, "N 50.08, E
            // 14.42" becomes "50.08  14.42", and the double space splits it into three parts with
            // an empty middle one.
            string[] array = Regex.Replace(text, "[φλ:_NE°\"',]", string.Empty).Trim(' ').Split(' ');
            if (array.Length < 3)
            {
                return;
            }

            string text2 = array[2];
            string text3 = array[0];
            // Left-pads each part with zeros to at least eight characters, so 50.08 becomes
            // 00050.08.
            while (text3.Length < 8)
            {
                text3 = 0 + text3;
            }

            while (text2.Length < 8)
            {
                text2 = 0 + text2;
            }

            // Checks the original pasted text: a double quote means degrees-minutes-seconds, an
            // apostrophe means degrees-minutes, and neither means decimal degrees.
            if (text.Contains("\""))
            {
                FindCoordsViewModel.SelectedCoordType = CoordType.WGSDMS;
            }
            else if (text.Contains("'"))
            {
                FindCoordsViewModel.SelectedCoordType = CoordType.WGSDM;
            }
            else
            {
                FindCoordsViewModel.SelectedCoordType = CoordType.WGSD;
            }

            Value = text3 + text2;
            return;
        }

        string[] array2 = Regex.Replace(text, "[\"]", string.Empty).Trim(' ').Split(' ');
        if (array2.Length == 2 && double.TryParse(array2[0], out var result) && double.TryParse(array2[1], out var result2))
        {
            // The casts drop fractions. When both values are negative their signs are removed, so
            // "-745123.4 -1045678.9" gives 7451231045678.
            int value = (int)result;
            int value2 = (int)result2;
            string text4;
            string text5;
            if (value < 0 && value2 < 0)
            {
                text4 = Regex.Replace($"{value:#######}", "[-]", string.Empty);
                text5 = Regex.Replace($"{value2:#######}", "[-]", string.Empty);
                while (text4.Length < 6)
                {
                    text4 = 0 + text4;
                }

                while (text5.Length < 7)
                {
                    text5 = 0 + text5;
                }

                FindCoordsViewModel.SelectedCoordType = CoordType.SJTSKN;
                Value = text4 + text5;
                return;
            }

            text4 = $"{value:#######}";
            text5 = $"{value2:#######}";
            while (text4.Length < 7)
            {
                text4 = 0 + text4;
            }

            while (text5.Length < 6)
            {
                text5 = 0 + text5;
            }

            FindCoordsViewModel.SelectedCoordType = CoordType.SJTSK;
            Value = text4 + text5;
        }
    }
}
