/*
 * Hosts the VoxSirenControl XAML view and exposes three property names through BindingProperties,
 * whose list is rebuilt on every read, so one caller's changes never reach another.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GisPublicContracts.Graphic.VoxSiren
{
    /// <summary>
    /// Interaction logic for VoxSirenControl.xaml
    /// </summary>
    public partial class VoxSirenControl : UserControl
    {
        public static List<string> BindingProperties => new List<string>() { "Name", "Type", "Address" };

        public VoxSirenControl()
        {
            InitializeComponent();
        }
    }
}
