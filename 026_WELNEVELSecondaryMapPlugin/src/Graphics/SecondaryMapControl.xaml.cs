using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Microsoft.Extensions.DependencyInjection;
using Telerik.Windows;
using Telerik.Windows.Controls;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.SecondaryMapPlugin.Graphics
{
    public partial class SecondaryMapControl : INotifyPropertyChanged, IPartImportsSatisfiedNotification
    {
        private readonly IServiceProvider _serviceProvider;
        private bool _isMinimalized;
        private ICommand _minimalizeCmd;
        private ICommand _maximalizeCmd;
        private ICommand _zoomToLayerCmd;

        public bool IsMinimalized
        {
            get { return _isMinimalized; }
            set
            {
                _isMinimalized = value;
                PropertyChanged.Raise(() => IsMinimalized);
            }
        }

        public SecondaryMapPluginProperties Properties { get; }

        public SecondaryMapControl(SecondaryMapPluginProperties properties, IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
            InitializeComponent();

            DataContext = this;

            Properties = properties;
            // The layer panels bind to Properties, which is set only now.
            PropertyChanged.Raise(() => Properties);
        }

        /// <summary>
        /// Commands are created lazily and cached, so bindings always get the same instance.
        /// </summary>
        public ICommand MinimalizeCmd => _minimalizeCmd ?? (_minimalizeCmd = new RelayCommand(param =>
        {
            IsMinimalized = true;
        }));

        public ICommand MaximalizeCmd => _maximalizeCmd ?? (_maximalizeCmd = new RelayCommand(param =>
        {
            IsMinimalized = false;
        }));

        /// <summary>
        /// The command parameter is the bound tree item; items that are not layers, or layers
        /// without a FullExtent, disable the button.
        /// </summary>
        public ICommand ZoomToLayerCmd => _zoomToLayerCmd ?? (_zoomToLayerCmd = new RelayCommand(o =>
        {
            var layer = o as Layer;

            if (layer != null)
            {
                // The returned task is not awaited, so a failed zoom is not observed here.
                SecondaryMapView?.SetViewpointAsync(new Viewpoint(layer.FullExtent));
            }
        },
    o =>
    {
        var layer = o as Layer;

        return layer != null && layer.FullExtent != null;
    }));

        private void LeftPanel_OnMouseEnter(object sender, MouseEventArgs e)
        {
            var leftPanel = sender as System.Windows.Controls.Grid;

            if (leftPanel != null)
            {
                leftPanel.Opacity = 1;
            }
        }

        private void LeftPanel_OnMouseLeave(object sender, MouseEventArgs e)
        {
            var leftPanel = sender as System.Windows.Controls.Grid;

            if (leftPanel != null)
            {
                // Restores the resting opacity set in XAML, 0.85.
                leftPanel.Opacity = 0.85;
            }
        }

        private void LayerTreeView_OnPreviewSelected(object sender, RadRoutedEventArgs e)
        {
            //https://feedback.telerik.com/doclibrary/279945789-Telerik-UI-for-WPF-TreeView-Can-t-Disable-Selection-on-Uncheck-
            //Workaround na port ke starsi generaci telerik - toto vypada, jakoby se nechytalo, ale vsechno je zde
            e.Handled = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnImportsSatisfied()
        {
            //Protoze import se resi u vice pluginu stejne, tak je zde neresim pres Import, ale zavolane to ServiceProvider, ktery tzv. zavola "sam" a v nem spolecne najde Import
            SecondaryMapViewModel = _serviceProvider.GetService<SecondaryMapViewModel>();
        }

        public SecondaryMapViewModel SecondaryMapViewModel { get; set; }



        /// <summary>
        /// Pri selekci nekterych prvku se v mape vyvola o overlayovi Selekci eventu. Nejspis je to nejaka interni implementace ESRI.
        /// Reseni je takove, ze se p o selekci nuluje znovu selekce.
        /// </summary>
        
        private void RadListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var listBox = sender as RadListBox;

            if (listBox != null)
            {
                listBox.SelectedItem = null;
            }
        }

        /// <summary>
        /// Metoda zkousi znovu nabindovat ItemsSource Pro TreeViewy.
        /// 
        /// Kvuli tomu je volana na vice mistech ze dvou nasledujicich duvodu:
        /// 
        /// 1. Po otevreni projektu se obnovi mapa a je zde nutne jak overit, zda se nejake vrstvy realne nacetly, tak i znovu nabindovat ItemsSource
        /// (jinak doslo ke stavum, kdy vrstva sice dorazila, ale nekde na plose docasne tj. v okamziku spusteni metody jeste nebyla pripravena a nezobrazila se), tak i znovu abindovat ItemsSource
        /// Problemy jsou velmi nahodile a nelze je rozumne reprodukovat
        /// 
        /// 2. I pri tom, ze se vrstva zobrazila na plose a ke konci projektu se znovu nabindovala ItemsSource, tak bylo detekovano, ze nektere vrstvy v TreeView neodpovidaly tomu, co
        /// je fakticky v mape. Pokud nasli nejake querylayery, cyklicke odkazy na vrstvu, tak nekdy dochazelo k zobrazeni duplicit. I tak se
        /// to opravi, pokud se ItemsSource znovu zbindouje.
        /// 
        /// A nebo i s chybou:
        /// 
        /// System.ArgumentException
        /// ID már existuje.
        ///
        /// </summary>
        public void RebindMapView()
        {
            // Throws if Map or Basemap is null; every map assignment in the view model sets a Map
            // first.
            BaseLayersTreeView.ItemsSource = SecondaryMapView.Map.Basemap.BaseLayers;
            OperationalLayersTreeView.ItemsSource = SecondaryMapView.Map.OperationalLayers;
        }
    }
}
