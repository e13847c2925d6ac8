/*
 * Code-behind for a tooltip control whose constructor only loads the layout defined in its XAML.
 */
using GisPublicContracts.IntegrationDTOs.FireUnitDTO;
using Esri.ArcGISRuntime.Symbology;
using System.Windows;

namespace GisPublicContracts.Graphic;

public partial class ClusteredFeatureTooltipControl
{
    public ClusteredFeatureTooltipControl()
    {
        InitializeComponent();
    }
}
