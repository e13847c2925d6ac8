using Microsoft.Extensions.DependencyInjection;
using System;
using System.ComponentModel;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.NotificationsPlugin.Windows;

namespace WELNEVEL.NotificationsPlugin
{
    /// <summary>
    /// Třída NotificationsPlugin modelující hlavní plugin modulu notifikací.
    /// </summary>
    public class NotificationsPlugin : SinglePlugin, ISingletonService, INotifyPropertyChanged
    {
        /// <summary>
        /// Resolved lazily through the provider, because the view model is only fetched in
        /// OnImportsSatisfied.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// Viewmodel nefikací
        /// </summary>
        private NotificationViewModel _viewModel;

        /// <summary>
        /// Vrací název pluginu, který je "Notifikace".
        /// </summary>
        public override string Title => "Notifikace";

        /// <summary>
        /// Konstruktor třídy NotificationsPlugin, který inicializuje instanci s daným poskytovatelem služeb.
        /// </summary>
        /// <param name="serviceProvider">Poskytovatel služeb.</param>
        public NotificationsPlugin(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Událost pro notifikaci změn vlastnosti.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Metoda volaná po vykreslení obsahu.
        /// </summary>
        public override void ContentRendered()
        {

        }

        /// <summary>
        /// Inicializuje viewmodel notifikací.
        /// </summary>
        public override void Initialized()
        {
            // Relies on OnImportsSatisfied having run first; before that _viewModel is null and
            // this call throws.
            _viewModel.Initialized();
        }

        /// <summary>
        /// Implementuje metodu pro notifikaci naplnění všech importovaných vazeb.
        /// </summary>
        public override void OnImportsSatisfied()
        {
            // The view model is a singleton service, so this is the same instance the model,
            // window and other callers share.
            _viewModel = _serviceProvider.GetService<NotificationViewModel>();
        }

        /// <summary>
        /// Uvolní prostředky spojené s plugin, potlačuje dědické chování.
        /// </summary>
        /// <param name="disposing">Zda se mají uvolnit spravované prostředky.</param>
        protected override void Dispose(bool disposing)
        {

        }
    }
}
