/*
 * Code-behind for a WPF user control. A double-click on the task tree asks the GPPluginViewModel
 * held in DataContext to start drawing graphic input, and the second constructor also stores a
 * notification manager.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using WELNEVEL.GisCore.PluginInterfaces;

namespace WELNEVEL.GPPlugin.Graphics
{
    /// <summary>
    /// Interaction logic for GPControl.xaml
    /// </summary>
    public partial class GPControl : UserControl
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used.
        /// </summary>
        private readonly INotificationManager _notificationManager;
        public GPControl()
        {
            InitializeComponent();
        }

        public GPControl(INotificationManager notificationManager)
        {
            this._notificationManager = notificationManager;
            InitializeComponent();
        }

        private void GpTaskTreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A DataContext that is null or of another type makes the double-click do nothing.
            if (DataContext is GPPluginViewModel viewModel)
            {
                viewModel.StartDrawGraphicInput();
            }
        }

        private void RadNumericUpDown_PreviewStylusSystemGesture(object sender, StylusSystemGestureEventArgs e)
        {
            
        }
    }
}
