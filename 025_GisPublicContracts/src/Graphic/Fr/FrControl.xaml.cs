using System.Collections.Generic;
using System.Windows.Controls;

namespace GisPublicContracts.Graphic.Fr
{
    /// <summary>
    /// Interaction logic for FrControl.xaml
    /// </summary>
    public partial class FrControl : UserControl
    {
        /// <summary>
        /// First responder attributes the detail panel binds to; each read returns a new list.
        /// </summary>
        public static List<string> BindingProperties => new List<string>
        {
            "DynamicFeature.Id", "DynamicFeature.OpisName", "DynamicFeature.StateName"
        };

        public FrControl()
        {
            InitializeComponent();
        }
    }
}
