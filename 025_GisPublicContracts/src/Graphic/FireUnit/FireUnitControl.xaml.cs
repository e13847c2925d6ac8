using System.Collections.Generic;
using System.Windows.Controls;

namespace GisPublicContracts.Graphic.FireUnit
{
    /// <summary>
    /// Interaction logic for FireUnitControl.xaml
    /// </summary>
    public partial class FireUnitControl : UserControl
    {
        /// <summary>
        /// Fire unit attributes the detail panel binds to; each read returns a new list.
        /// </summary>
        public static List<string> BindingProperties => new List<string>
        {
            "DynamicFeature.Name", "DynamicFeature.TypeName", "DynamicFeature.Address", "DynamicFeature.ParentName"
        };

        public FireUnitControl()
        {
            InitializeComponent();
        }
    }
}
