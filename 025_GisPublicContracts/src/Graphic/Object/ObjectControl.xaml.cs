/*
 * Code-behind for the object detail view; its constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace GisPublicContracts.Graphic.Object
{
    /// <summary>
    /// Interaction logic for ObjectControl.xaml
    /// </summary>
    public partial class ObjectControl : UserControl
    {
        public ObjectControl()
        {
            InitializeComponent();
        }
    }
}
