using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using GisPublicContracts.IntegrationDTOs.OperativeDTO;
using System.Windows;
using System.Windows.Controls;

namespace GisPublicContracts.Graphic.Zpv
{
    /// <summary>
    /// Empty content control used as the symbol for water sources.
    /// </summary>
    public class ZpvSymbolControl : ContentControl
    {
        public ZpvSymbolControl()
        {
            
        }
    }
}
