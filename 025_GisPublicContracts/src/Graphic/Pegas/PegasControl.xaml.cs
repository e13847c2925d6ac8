/*
 * Hosts the PegasControl XAML view and exposes five property names through BindingProperties,
 * whose list is rebuilt on every read, so one caller's changes never reach another.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GisPublicContracts.Graphic.Pegas
{
    /// <summary>
    /// Interaction logic for PegasControl.xaml
    /// </summary>
    public partial class PegasControl : UserControl
    {
        public static List<string> BindingProperties => new List<string>() { "NSp", "BsmRn", "BsmSwitch", "BsmCell", "BsmOs" };

        public PegasControl()
        {
            InitializeComponent();
        }
    }
}
