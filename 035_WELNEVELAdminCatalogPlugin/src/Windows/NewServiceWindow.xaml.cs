/*
 * Sets up a Telerik dialog for entering a service connection. The constructor sets the header and
 * hides the login expander and the vector checkbox according to its flags. Each authorization
 * "Checked" handler writes its scheme into the ConnectionAdministrationModel of the
 * AdminCatalogPlugin held in DataContext. The last handler to fire decides the stored type.
 */
using Telerik.Windows.Controls;
using System.Windows;

namespace WELNEVEL.AdminCatalogPlugin.Windows
{
    /// <summary>
    /// Interaction logic for NewServiceWindow.xaml
    /// </summary>
    public partial class NewServiceWindow : RadWindow
    {
        /// <summary>
        /// Callers that omit canVector get false, so the vector checkbox stays hidden unless they
        /// ask for it.
        /// </summary>
        public NewServiceWindow(string title, bool canAthorize, bool canVector = false)
        {
            InitializeComponent();
            // Collapsed, not Hidden, so the expander takes no layout space.
            if (!canAthorize)
            {
                this.LoginExpander.Visibility = Visibility.Collapsed;
            }
            this.UrlTextBox.Focus();
            this.Header = title;
            if (!canVector)
            {
                this.VectorCheckBox.Visibility = Visibility.Collapsed;
            }
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void TokenArcGisButton_Checked(object sender, RoutedEventArgs e)
        {
            // A null DataContext is skipped. Any other DataContext must be an AdminCatalogPlugin
            // for the cast to succeed.
            if (DataContext != null)
            {
                ((AdminCatalogPlugin)DataContext).ConnectionAdministrationModel.AuthorizationType =
                    CatalogModel.Model.ServiceAuthorizationType.TokenArcGIS;
            }
        }

        private void TokenArcGisPortalButton_Checked(object sender, RoutedEventArgs e)
        {
            if (DataContext != null)
            {
                ((AdminCatalogPlugin)DataContext).ConnectionAdministrationModel.AuthorizationType =
                    CatalogModel.Model.ServiceAuthorizationType.TokenArcGISPortal;
            }
        }

        private void BasicAuthButton_Checked(object sender, RoutedEventArgs e)
        {
            if (DataContext != null)
            {
                ((AdminCatalogPlugin)DataContext).ConnectionAdministrationModel.AuthorizationType =
                    CatalogModel.Model.ServiceAuthorizationType.BasicAuthentication;
            }
        }
    }
}
