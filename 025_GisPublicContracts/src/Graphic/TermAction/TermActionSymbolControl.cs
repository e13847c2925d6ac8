/*
 * Declares a ContentControl subclass with an empty constructor and no members of its own.
 */
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using System.Windows;
using System.Windows.Controls;

namespace GisPublicContracts.Graphic.TermAction
{
    public class TermActionSymbolControl : ContentControl
    {
        public TermActionSymbolControl()
        {
           
        }

        
    }
}
