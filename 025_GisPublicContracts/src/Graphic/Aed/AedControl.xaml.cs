/*
 * Code-behind for the AED user control: it loads its XAML and publishes two property paths,
 * DynamicFeature.Id and DynamicFeature.StateName.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.Generic;

namespace GisPublicContracts.Graphic.Aed
{
    /// <summary>
    /// Interaction logic for AedControl.xaml
    /// </summary>
    public partial class AedControl : UserControl
    {
        /// <summary>
        /// A new list is built on every read, so a caller that changes its copy does not affect
        /// other callers.
        /// </summary>
        public static List<string> BindingProperties { get => new List<string>
        {
           "DynamicFeature.Id", "DynamicFeature.StateName"
        };
        }

        public AedControl()
        {
            InitializeComponent();
        }
    }
}
