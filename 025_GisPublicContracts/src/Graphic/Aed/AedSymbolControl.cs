/*
 * An empty ContentControl subclass for AED symbols that adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace GisPublicContracts.Graphic.Aed
{
    public class AedSymbolControl: ContentControl
    {
        public AedSymbolControl()
        { }
    }
}
