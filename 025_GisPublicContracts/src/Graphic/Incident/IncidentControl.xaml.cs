using System.Collections.Generic;
using System.Windows.Controls;

namespace GisPublicContracts.Graphic.Incident
{
    /// <summary>
    /// Interaction logic for IncidentControl.xaml
    /// </summary>
    public partial class IncidentControl : UserControl
    {
        /// <summary>
        /// Incident attributes the detail panel binds to; each read returns a new list.
        /// </summary>
        public static List<string> BindingProperties => new List<string>
        {
            "DynamicFeature.Id", "DynamicFeature.Classification", "DynamicFeature.StateName", "DynamicFeature.ExtentName", "DynamicFeature.Address"
        };

        public IncidentControl()
        {
            InitializeComponent();
        }
    }
}
