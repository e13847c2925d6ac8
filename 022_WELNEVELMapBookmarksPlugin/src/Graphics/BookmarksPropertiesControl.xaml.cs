/*
 * Code-behind whose constructor only loads the control's XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace WELNEVEL.MapBookmarksPlugin.Graphics
{
    public partial class BookmarksPropertiesControl : UserControl
    {
        public BookmarksPropertiesControl()
        {
            InitializeComponent();
        }
    }
}
