/*
 * Holds the layer settings that every grid model shares. The attributes set the label, group and
 * hint that a property grid shows for each field.
 */
using System.ComponentModel;

namespace WELNEVEL.LayersManagerPlugin.LayerProperties.Model.Base
{
    public class LayerProp
    {
        [DisplayName("IsVisible")]
        [Category("Base")]
        public bool IsVisible { get; set; }

        /// <summary>
        /// Hidden from the grid, so the user can neither see nor edit it.
        /// </summary>
        [Browsable(false)]
        public string LayerType { get; set; }

        /// <summary>
        /// Scales are denominators, so the maximum scale is the smaller number: 1:1000 is a larger
        /// scale than 1:50000.
        /// </summary>
        [DisplayName("MaxScale")]
        [Description("Maximální měřítko pro zobrazení vrstvy (nejmenší číslo)")]
        [Category("Scale")]
        public double? MaxScale { get; set; }

        [DisplayName("MinScale")]
        [Description("Minimální měřítko pro zobrazení vrstvy (největší číslo)")]
        [Category("Scale")]
        public double? MinScale { get; set; }

        [DisplayName("Name")]
        [Category("Base")]
        public string Name { get; set; }

        /// <summary>
        /// The 0–1 range is only a hint shown in the grid; the setter accepts any double.
        /// </summary>
        [DisplayName("Opacity")]
        [Description("Hodnoty 0 - 1")]
        [Category("Base")]
        public double Opacity { get; set; }
    }
}
