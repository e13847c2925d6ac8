using System.Windows;

namespace WELNEVEL.OSOSPlugin.Windows
{
	/// <summary>Interaction logic for SetTextWindow.xaml.</summary>
	public partial class SetTextWindow
	{
		/// <summary>Initializes a new instance of the <see cref="SetTextWindow"/> class.</summary>
		/// <param name="ososViewModel">The osos view model.</param>
		public SetTextWindow(OSOSViewModel ososViewModel)
		{
			InitializeComponent();
			// The window binds to the view model passed in, not to itself.
			DataContext = ososViewModel;
			// Focus goes to the text box so typing can start at once; Enter triggers OK through
			// IsDefault.
			NameTextBox.Focus();
		}

		private void StornoButton_OnClick(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void OkButton_OnClick(object sender, RoutedEventArgs e)
		{
			Close();
		}
	}
}
