/*
 * Shows a description editor bound to the given view model and puts keyboard focus in its text box
 * when it opens.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace WELNEVEL.NoteMapPlugin.Windows
{
    /// <summary>
    /// Interaction logic for AddEditDescriptionWindow.xaml
    /// </summary>
    public partial class AddEditDescriptionWindow : RadWindow
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="noteMapViewModel"></param>
        public AddEditDescriptionWindow(NoteMapViewModel noteMapViewModel)
        {
            // This has to run first, because it builds the XAML tree, including DescriptionTxtBox,
            // which the next lines use.
            this.InitializeComponent();
            this.DataContext = noteMapViewModel;
            this.DescriptionTxtBox.Focus();
        }
    }
}
