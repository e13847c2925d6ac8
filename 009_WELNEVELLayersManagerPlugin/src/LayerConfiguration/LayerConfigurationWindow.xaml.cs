using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Esri.ArcGISRuntime.Ogc;
using Esri.ArcGISRuntime.Symbology;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls;
using WELNEVEL.LayersManagerPlugin.DBLayers;

namespace WELNEVEL.LayersManagerPlugin.LayerConfiguration;
/// <summary>
/// Okno plug-inu
/// </summary>
public partial class LayerConfigurationWindow : UserControl, IPluginWindow, IPartImportsSatisfiedNotification
{
    /// <summary>
    /// Je-li okno mapovým oknem
    /// </summary>
    public bool IsMap
    {
        // Always false, so the host treats this panel as a settings window, not a map window.
        get { return false; }
    }

    /// <summary>
    /// Titulek okna
    /// </summary>
    public string Title { get { return "Konfigurace vrstev"; } }

    /// <summary>
    /// Popis okna
    /// </summary>
    public string Description { get { return "Konfigurace vrstev"; } }

    /// <summary>
    /// Šablona záhlaví okna
    /// </summary>
    public DataTemplate HeaderDataTemplate
    {
        get
        {
            // A new ResourceDictionary is loaded from the plug-in assembly on every get. The
            // result is null if the key is missing or is not a DataTemplate.
            return new ResourceDictionary() { Source = new Uri("WELNEVEL.LayersManagerPlugin;component/Graphic/ResourceDictionary.xaml", UriKind.Relative) }["LayerConfigurationWindowHeaderDataTemplate"] as DataTemplate;
        }
    }
    #region IPartImportsSatisfiedNotification Members

    /// <summary>
    /// Callback for Scrutor library - it will notify as soon as imports are satisfied
    /// </summary>
    public void OnImportsSatisfied()
    {
    }
    #endregion
    /// <inheritdoc/>.
    public LayerConfigurationWindow()
    {
        InitializeComponent();
        // Name is set to the type name, "LayerConfigurationWindow", so every instance of this
        // window has that same name.
        Name = GetType().Name;

    }
}
