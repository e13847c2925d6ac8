/*
 * Route map tip whose XAML binds to its own four properties, which the caller sets after
 * constructing it.
 */
using System.Windows.Controls;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;

namespace WELNEVEL.OrGisPlugin.Graphics;

public partial class PplRouteMaptip : UserControl
{
    public PplRouteMaptip()
    {
        InitializeComponent();
        DataContext = this;
    }

    /// <summary>
    /// These properties raise no change notification.
    /// </summary>
    public string Time { get; set; }
    public string Length { get; set; }
    public object JpoName { get; set; }
    public int Stupen { get; set; }
}
