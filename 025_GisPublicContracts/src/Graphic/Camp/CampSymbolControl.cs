/*
 * An empty ContentControl subclass for camp symbols that adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace GisPublicContracts.Graphic.Camp
{
    public class CampSymbolControl : ContentControl
    {
        public CampSymbolControl()
        { }
    }
}
