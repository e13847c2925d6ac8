using System.Windows.Controls;

namespace GisPublicContracts.Graphic.TermAction
{
    /// <summary>
    /// Interaction logic for TermActionControl.xaml
    /// </summary>
    public partial class TermActionControl : UserControl
    {
        /// <summary>
        /// Code-behind only loads the term action XAML.
        /// </summary>
        public TermActionControl()
        {
            InitializeComponent();
        }
    }
}
