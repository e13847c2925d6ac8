using System.Collections.Generic;
using System.Windows.Controls;

namespace GisPublicContracts.Graphic.Mr
{
    /// <summary>
    /// Interaction logic for MrControl.xaml
    /// </summary>
    public partial class MrControl : UserControl
    {
        /// <summary>
        /// Mountain rescue attributes the detail panel binds to; each read returns a new list.
        /// </summary>
        public static List<string> BindingProperties => new List<string>
        {
            "DynamicFeature.Id", "DynamicFeature.OpisName", "DynamicFeature.PhoneNumber", "DynamicFeature.StateName"
        };

        public MrControl()
        {
            InitializeComponent();
        }
    }
}
