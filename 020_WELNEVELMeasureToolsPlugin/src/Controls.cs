/*
 * Exposes the measure ribbon group that it receives through its constructor, and carries the
 * ISingletonService marker.
 */
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.MeasureToolsPlugin.Buttons;

namespace WELNEVEL.MeasureToolsPlugin
{
    public class Controls : ISingletonService
    {
        public MeasureRibbonGroup MeasureRibbonGroup { get; }

        public Controls(MeasureRibbonGroup measureRibbonGroup)
        {
            MeasureRibbonGroup = measureRibbonGroup;
        }
    }
}
