/*
 * A user control that shows map tip results: it binds its view to itself and replaces the listed
 * results on request.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Resources;
using System.Windows.Controls;

namespace WELNEVEL.JalnoRio
{
	/// <summary>
	/// Interaction logic for MapTooltipControl.xaml
	/// </summary>
	public partial class MapTooltipControl : UserControl
	{
		public ObservableCollection<GisCore.PluginInterfaces.Models.MaptipResult> Items { get; set; } = new ();

		public MapTooltipControl()
		{
			InitializeComponent();
			// Binding the view to the control itself lets its XAML reach Items directly.
			this.DataContext = this;
		}

		public void SetMaptipResults( List<GisCore.PluginInterfaces.Models.MaptipResult> list )
		{
            // The existing collection is emptied and refilled rather than replaced, so the view
            // keeps observing the same instance.
            Items.Clear();
            foreach ( GisCore.PluginInterfaces.Models.MaptipResult item in list )
            {
                Items.Add( item );
            }
        }
	}
}
