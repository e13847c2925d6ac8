/*
 * Code-behind for a non-map plugin panel that hosts the popup template configuration. The
 * constructor sets the control's Name to its type name, and the window reports a fixed title and
 * description.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.InfoLayerPlugin.Windows;

public partial class PopupTemplateConfigWindow : UserControl, IPluginWindow, IPartImportsSatisfiedNotification
{
    public PopupTemplateConfigWindow()
    {
        InitializeComponent();
        Name = GetType().Name;
    }

    #region IPluginWindow Members

    public bool IsMap => false;

    public string Title => "Konfigurace popup template";
    public string Description => "Konfigurace popup template";

    /// <summary>
    /// Each read loads the plugin's resource dictionary anew and returns the keyed header template,
    /// or null if that entry is not a DataTemplate.
    /// </summary>
    public DataTemplate HeaderDataTemplate => new ResourceDictionary { Source = new Uri("WELNEVEL.InfoLayerPlugin;component/Graphics/ResourceDictionary.xaml", UriKind.Relative) }["PopupTemplateConfigWindowHeaderDataTemplate"] as DataTemplate;

    #endregion

    #region IPartImportsSatisfiedNotification Members

    public void OnImportsSatisfied()
    {
    }

    #endregion
}
