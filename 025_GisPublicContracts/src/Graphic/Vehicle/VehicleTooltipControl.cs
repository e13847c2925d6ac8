/*
 * Declares a ContentControl subclass with an empty constructor and no members.
 */
using System.Windows;
using System.Windows.Controls;

namespace GisPublicContracts.Graphic.Vehicle
{
    public class VehicleTooltipControl : ContentControl
    {
        public VehicleTooltipControl()
        {
        }
    }
}
