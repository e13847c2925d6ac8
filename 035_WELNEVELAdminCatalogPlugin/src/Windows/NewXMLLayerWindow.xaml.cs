using System.Windows;
using Telerik.Windows.Controls;

namespace WELNEVEL.AdminCatalogPlugin.Windows
{
    /// <summary>
    /// Fields of a new XML point layer; OK runs AddNewXMLLayerCmd of the plugin (the DataContext).
    /// </summary>
    public partial class NewXMLLayerWindow : RadWindow
    {
        public NewXMLLayerWindow()
        {
            InitializeComponent();
        }

        private void Button_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
