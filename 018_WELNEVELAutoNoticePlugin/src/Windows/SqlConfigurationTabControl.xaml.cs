/*
 * Code-behind for the SQL tab that only loads its XAML; ConfigViewModel attaches drag handlers to
 * its SqlInfoTreeView.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using WELNEVEL.GisCore.InfoSqlUtils.Model;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.AutoNoticePlugin.Windows;
/// <summary>
/// Interaction logic for SqlConfigurationTabControl.xaml
/// </summary>
public partial class SqlConfigurationTabControl : UserControl
{
    public SqlConfigurationTabControl()
    {
        InitializeComponent();
    }
}
