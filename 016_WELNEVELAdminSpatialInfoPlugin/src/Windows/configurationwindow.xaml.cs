using System.Windows.Controls;
using System.Windows;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.AdminSpatialInfoPlugin.Windows
{
    public partial class ConfigurationWindow : UserControl, IPluginWindow
    {
        public ConfigurationWindow()
        {
            InitializeComponent();
            // Name must be a valid WPF element name, which allows no dots, so the full type name
            // is turned into an identifier; e.g.
            // "WELNEVEL.AdminSpatialInfoPlugin.Windows.ConfigurationWindow" becomes
            // "WELNEVEL_AdminSpatialInfoPlugin_Windows_ConfigurationWindow".
            Name = GetType().FullName.Replace('.', '_');
        }

        public bool IsMap => false;
        public string Title => "Lokátory";
        public string Description => string.Empty;

        public DataTemplate HeaderDataTemplate
        {
            get
            {
                // A new dictionary is loaded from the plugin assembly on every read; the cast
                // throws if the key holds no DataTemplate.
                ResourceDictionary Rd = new ResourceDictionary { Source = new System.Uri("WELNEVEL.AdminSpatialInfoPlugin;component/Graphic/ResourceDictionary.xaml", System.UriKind.Relative) };
                return (DataTemplate)Rd["SpatialManagerHeaderDataTemplate"];
            }
        }

        public void OnImportsSatisfied()
        {
            
        }
        
    }
}
