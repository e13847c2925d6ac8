/*
 * Code-behind for a XAML user control; the constructor loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace WELNEVEL.NoteMapPlugin.Graphics
{
    public partial class NoteMapPropertiesControl : UserControl
    {
        public NoteMapPropertiesControl()
        {
            InitializeComponent();
        }
    }
}
