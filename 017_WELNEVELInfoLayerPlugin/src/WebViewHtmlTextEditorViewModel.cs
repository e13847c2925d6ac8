/*
 * Opens the modal HTML editor window for one Element and acts as that window's data context.
 * OpenEditor stores the element in SelectedElement, raising PropertyChanged, then shows the window
 * owned by the main window. The window reads SelectedElement.Text when it loads and writes the
 * edited HTML back into the same object on save.
 */
using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.ScrutorInterfaces;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.InfoLayerPlugin.Models;
using System.Windows;
using WELNEVEL.InfoLayerPlugin.Windows;

namespace WELNEVEL.InfoLayerPlugin
{
    public class WebViewHtmlTextEditorViewModel : ISingletonService, IPartImportsSatisfiedNotification, INotifyPropertyChanged
    {
        #region Notification properties

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public properties

        public Element SelectedElement
        {
            get => _selectedElement;
            set
            {
                _selectedElement = value;
                PropertyChanged?.Raise(() => SelectedElement);
            }
        }

        #endregion

        #region Constructors

        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<WebViewHtmlTextEditorViewModel> _logger;
        private Element _selectedElement;


        public WebViewHtmlTextEditorViewModel(IServiceProvider serviceProvider, ILogger<WebViewHtmlTextEditorViewModel> logger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
        }

        #endregion

        #region Methods

        public void OnImportsSatisfied()
        {
        }

        /// <summary>
        /// ShowDialog blocks until the window closes, so the finally block closes it both
        /// afterwards and after a failure. Errors are logged by message only and shown in a modal
        /// box.
        /// </summary>
        public void OpenEditor(Element element)
        {
            var window = new WebViewHtmlTextEditor();
            try
            {
                SelectedElement = element;

                window.DataContext = this;
                window.Owner = Application.Current.MainWindow;
                window.ShowDialog();
            }
            catch (Exception e)
            {
                _logger.LogError("Failed to open HTML editor. Details: " + e.Message);
                RadWindowHelper.ShowErrorMB("Nepodařilo se otevřít HTML editor.", "Chyba editoru");
            }
            finally
            {
                window.Close();
            }
        }

        #endregion
    }
}
