/*
 * Declares a ContentControl subclass whose constructor does nothing and that adds no members.
 */
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using System.Windows;
using System.Windows.Controls;

namespace GisPublicContracts.Graphic.Vehicle
{
    public class VehicleSymbolControl : ContentControl
    {
        public VehicleSymbolControl()
        {

        }

    }
}
