/*
 * Code-behind for the Mapy.cz panorama panel: it builds the XAML content in the constructor, then,
 * once imports are satisfied, resolves MapyCzPanoramaViewModel from the service provider and makes
 * it the data context.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Windows.Controls;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.StreetViewPlugin
{
    /// <summary>
    /// Interaction logic for MapyCzPanoramaControl.xaml
    /// </summary>
    public partial class MapyCzPanoramaControl : UserControl, IPartImportsSatisfiedNotification
    {
        private readonly IServiceProvider _serviceProvider;

        public MapyCzPanoramaControl(IServiceProvider serviceProvider)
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
            var model = _serviceProvider.GetService<MapyCzPanoramaViewModel>();
            DataContext = model;
        }
    }
}
