/*
 * Code-behind for the feature tab that only loads its XAML; its tree view receives drag handlers
 * from ConfigViewModel.
 */
using Microsoft.Extensions.DependencyInjection;
using System.Windows.Controls;
using System.Windows.Markup;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.AutoNoticePlugin.Windows;
/// <summary>
/// Interaction logic for FeatureConfigurationTabControl.xaml
/// </summary>

public partial class FeatureConfigurationTabControl : System.Windows.Controls.UserControl
{
    public FeatureConfigurationTabControl()
    {
        InitializeComponent();
    }
}
