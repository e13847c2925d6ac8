/*
 * Lets the user cycle which basemap layer is visible, from a ribbon button or from Ctrl+Tab.
 * OnImportsSatisfied resolves the map, control and shortcut services from the service provider, so
 * it must run before Initialized or any switch, since both read those fields. Each map
 * configuration change recomputes ShowButton from the base layer count, and Initialized binds the
 * ribbon button's visibility to it and attaches the switch command.
 */
using Esri.ArcGISRuntime.Mapping;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using WELNEVEL.JalnoRio.MenuItems;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using Key = System.Windows.Input.Key;

namespace WELNEVEL.JalnoRio
{
    public class FastSwitchMapViewModel : IPartImportsSatisfiedNotification, INotifyPropertyChanged
    {

        #region Properties / Fields

        private readonly IServiceProvider _serviceProvider;

        private IControlManager _controlManager;
        private IMapPlugin _mapPlugin;
        private IShortcutManager _shortcutManager;

        private ICommand _switchBasemapCmd;
        public ICommand SwitchBasemapCmd
        {
            // Created on first access and then reused, so the button always gets the same command
            // instance.
            get { return _switchBasemapCmd ?? (_switchBasemapCmd = new RelayCommand(o => SwitchBasemapImp(), null)); }
        }


        private bool _showButton = false;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructor
        public FastSwitchMapViewModel(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }


        public void OnImportsSatisfied()
        {
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
            _controlManager = _serviceProvider.GetService<IControlManager>();
            _shortcutManager = _serviceProvider.GetService<IShortcutManager>();
            // The handler reads the basemap on every configuration change to keep ShowButton
            // current.
            _mapPlugin.MapConfigChanged += _mapPlugin_MapConfigChanged;

            // Ctrl+Tab runs the same switching method as the button.
            _shortcutManager.RegisterShortcut(Key.Tab, ModifierKeys.Control, SwitchBasemapImp, "Přepnutí podkladu");
        }


        private void _mapPlugin_MapConfigChanged(object sender, EventArgs e)
        {
            // The button is shown only with two or more base layers, since a single layer has
            // nothing to cycle to.
            ShowButton = _mapPlugin.MapView.Map.Basemap.BaseLayers.Count > 1;

        }
        #endregion

        #region Public methods

        public bool ShowButton
        {
            get => _showButton;

            set
            {
                _showButton = value;
                // Raises the change notification so the Visibility binding set in Initialized
                // updates.
                PropertyChanged.Raise(() => ShowButton);
            }
        }
        #endregion

        #region Private methods

        //přepíná mezi podkladovými vrstvami
        private void SwitchBasemapImp()
        {
            var layers = this._mapPlugin.MapView.Map.Basemap.BaseLayers;

            // When zero or several layers are visible, all are hidden to normalize the state. For
            // example, with A and C visible, both are hidden and the branch below then shows A.
            if (!(layers.Count(x => x.IsVisible) == 1))
            {
                foreach (var layer in layers)
                {
                    layer.IsVisible = false;
                }
            }

            Layer layer2 = layers.FirstOrDefault(x => x.IsVisible);
            if (layer2 != null)
            {
                layer2.IsVisible = false;
                // With layers A, B, C and B visible, nextIndx is 2, so C is shown. With C visible,
                // nextIndx is 3, so the cycle wraps to A.
                var nextIndx = layers.IndexOf(layer2) + 1;

                //Pokud jsme na poslední, přeskočíme na první
                if (nextIndx >= 0 && nextIndx < layers.Count)
                {
                    layers[nextIndx].IsVisible = true;
                }
                else
                {
                    layers[0].IsVisible = true;
                }

            }
            else
            {
                // Nothing is visible at this point, so the first layer is shown. An empty basemap
                // changes nothing.
                layer2 = layers.FirstOrDefault();
                if (layer2 != null)
                {
                    layer2.IsVisible = true;
                }
            }
        }
        #endregion

        public void Initialized()
        {

            var m = _controlManager.GetMenuControl(typeof(FastSwitchMapRibbonButton));
            // Nothing is wired if the registered control is not a RadRibbonButton.
            if (m.Control is Telerik.Windows.Controls.RadRibbonButton rb)
            {
                rb.Command = SwitchBasemapCmd;
                rb.SetBinding(System.Windows.UIElement.VisibilityProperty, new System.Windows.Data.Binding()
                {
                    Path = new System.Windows.PropertyPath(nameof(ShowButton)),
                    Source = this,
                    UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                    Mode = System.Windows.Data.BindingMode.TwoWay,
                    Converter = new Telerik.Windows.Controls.BooleanToVisibilityConverter()

                });
            }
        }
    }

}
