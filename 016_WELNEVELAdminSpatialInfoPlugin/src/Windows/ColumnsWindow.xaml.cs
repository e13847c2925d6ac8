/*
 * Dialog for picking one entry from ItemsListBox. OK or a double-click stores the selected entry's
 * text in SelectedColumn and closes the dialog; Storno closes it without setting a value.
 */
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.AdminSpatialInfoPlugin.Windows
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using Telerik.Windows.Controls;

    /// <summary>
    /// Interaction logic for ColumnsWindow.xaml
    /// </summary>
    public partial class ColumnsWindow : RadWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Stays null when the dialog is cancelled; callers read it after the dialog closes.
        /// </summary>
        private string _selectedColumn;


        public ColumnsWindow()
        {
            this.InitializeComponent();
        }

        public string SelectedColumn
        {
            get => this._selectedColumn;
            set
            {
                this._selectedColumn = value;
                PropertyChanged.Raise(() => SelectedColumn);
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Yields null when nothing is selected, so OK with an empty selection still closes
            // with a null SelectedColumn.
            SelectedColumn = ItemsListBox.SelectedItem?.ToString();
            this.Close();
        }

        private void StornoButton_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ItemsListBox_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SelectedColumn = ItemsListBox.SelectedItem?.ToString();
            this.Close();
        }
    }
}
