/*
 * Code-behind for the Google Street View panel: it builds the XAML content in the constructor,
 * then, once imports are satisfied, resolves GoogleStreetViewViewModel from the service provider
 * and makes it the data context.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Windows.Controls;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.StreetViewPlugin
{
    /// <summary>
    /// Interaction logic for GoogleStreetViewControl.xaml
    /// </summary>
    public partial class GoogleStreetViewControl : UserControl, IPartImportsSatisfiedNotification
    {
        private readonly IServiceProvider _serviceProvider;

        public GoogleStreetViewControl(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
            InitializeComponent();
        }

        /// <summary>
        /// GetService returns null when the view model is not registered, which leaves the control
        /// with no data context.
        /// </summary>
        public void OnImportsSatisfied()
        {
            var model = _serviceProvider.GetService<GoogleStreetViewViewModel>();
            DataContext = model;
        }
    }
}
