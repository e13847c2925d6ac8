/*
 * Dialog that collects a URL, username, password and credential type for a new credential. It is
 * its own binding source, so the XAML reads and writes these properties directly, and each setter
 * raises PropertyChanged. The OK and Cancel commands set DialogResult to true or false and close
 * the window, leaving the caller to read the entered values afterwards.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.WPF;

namespace WELNEVEL.LayersManagerPlugin.Security
{
    /// <summary>
    /// Interaction logic for AddCredentialWindow.xaml
    /// </summary>
    public partial class AddCredentialWindow : INotifyPropertyChanged
    {
        private string _url;
        private string _username;
        private string _selectedCredentialType;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string Url
        {
            get => _url;
            set
            {
                _url = value;
                PropertyChanged.Raise(() => Url);
            }
        }

        public string Username
        {
            get => _username;
            set
            {
                _username = value;
                PropertyChanged.Raise(() => Username);
            }
        }

        public string SelectedCredentialType
        {
            get => _selectedCredentialType;
            set
            {
                _selectedCredentialType = value;
                PropertyChanged.Raise(() => SelectedCredentialType);
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<string> CredentialTypes { get; set; }
        public ICommand OkCommand { get; }
        /// <summary>
        /// Read from the PasswordBox control on each access, not stored in a field or announced
        /// through PropertyChanged.
        /// </summary>
        public string Password => PasswordBox.Password;
        public ICommand CancelCommand { get; }

        public AddCredentialWindow()
        {
            this.InitializeComponent();
            // Bindings in the XAML resolve against this window's own properties.
            this.DataContext = this;

            this.CredentialTypes = new()
            {
                "NetworkCredential",
                "Token"
            };
            // Defaults the selection to the first option, "NetworkCredential", so nothing is left
            // unselected when the window opens.
            this.SelectedCredentialType = CredentialTypes[0];
            
            OkCommand = new RelayCommand(_ => ConfirmAndCloseWindow());
            CancelCommand = new RelayCommand(_ => CancelAndClose());
        }

        private void CancelAndClose()
        {
            // DialogResult becomes the return value of ShowDialog; WPF allows setting it only on a
            // window opened with ShowDialog.
            this.DialogResult = false;
            this.Close();
        }

        private void ConfirmAndCloseWindow()
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
