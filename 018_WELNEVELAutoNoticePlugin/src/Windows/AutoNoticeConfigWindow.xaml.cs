/*
 * A plugin window hosting the configuration tabs, which reports itself as a non-map window with
 * fixed title and description texts. Its DataContext is the ConfigViewModel resolved in
 * OnImportsSatisfied. The view model reads this window's FeatureTab and SqlTab tree views to
 * attach drag handlers.
 */
using System;
using System.Windows.Controls;
using System.Windows.Markup;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.AutoNoticePlugin;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.AutoNoticePlugin.Windows;

/// <summary>
/// Interaction logic for AutoNoticeConfigWindow.xaml
/// </summary>
public partial class AutoNoticeConfigWindow : UserControl, IPluginWindow, IPartImportsSatisfiedNotification
{
	private readonly IServiceProvider _serviceProvider;

	public AutoNoticeConfigWindow(IServiceProvider serviceProvider)
	{
		_serviceProvider = serviceProvider;

		InitializeComponent();

		// The control's Name is set to its type name, "AutoNoticeConfigWindow".
		Name = GetType().Name;
	}

	public bool IsMap => false;

    public string Title => "Automatického upozornění";
    public string Description => "Nastavení automatického upozornění";
    public System.Windows.DataTemplate HeaderDataTemplate
    {
        get
        {
            // Each read builds a new ResourceDictionary from the component resource. The "as" cast
            // returns null if the key does not hold a DataTemplate.
            var resourceDictionary = new System.Windows.ResourceDictionary();
            resourceDictionary.Source = new Uri("WELNEVEL.AutoNoticePlugin;component/Graphics/ResourceDictionary.xaml", UriKind.Relative);
            return resourceDictionary["AutoNoticeConfigWindowHeaderDataTemplate"] as System.Windows.DataTemplate;
        }
    }

    public void OnImportsSatisfied()
	{
		DataContext = _serviceProvider.GetService<ConfigViewModel>();
	}
}
