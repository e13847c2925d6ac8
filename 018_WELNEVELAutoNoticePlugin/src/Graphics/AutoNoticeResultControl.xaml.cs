/*
 * Code-behind for the result control that only loads its XAML, so the control's content and
 * bindings are defined in markup.
 */
using Telerik.Windows.Controls;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.AutoNoticePlugin.Model;

namespace WELNEVEL.AutoNoticePlugin.Graphics;
/// <summary>
/// Interaction logic for AutoNoticeResultControl.xaml
/// </summary>
public partial class AutoNoticeResultControl : UserControl
{
    public AutoNoticeResultControl()
    {
        InitializeComponent();
    }
}
