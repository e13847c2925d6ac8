/*
 * Code-behind for a user control whose embedded web browser displays HTML results.
 */
using System.Windows.Controls;

namespace WELNEVEL.InfoLayerPlugin.Graphics;

public partial class InfoUserControl : UserControl
{
    public InfoUserControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Non-blank HTML makes the browser visible and loads the text. Blank or null HTML hides the
    /// browser. It returns early when the browser element is null, and it swallows any navigation
    /// exception, which leaves the browser visible.
    /// </summary>
    private void RenderHtml(string html)
    {
        if (ResultsWebBrowser == null)
        {
            return;
        }

        if (!string.IsNullOrWhiteSpace(html))
        {
            ResultsWebBrowser.Visibility = System.Windows.Visibility.Visible;

            try
            {
                ResultsWebBrowser.NavigateToString(html);
            }
            catch
            {
                // ignored
            }
        }
        else
        {
            ResultsWebBrowser.Visibility = System.Windows.Visibility.Collapsed;
        }
    }
}
