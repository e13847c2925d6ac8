using System.Windows.Media;
using Esri.ArcGISRuntime.Geometry;
using Geometry = Esri.ArcGISRuntime.Geometry.Geometry;

namespace WELNEVEL.GisCore.PluginInterfaces.Models
{
  /// <summary>
  /// Which text to show depends on IsTemplateText; the other text is ignored.
  /// </summary>
  public class MaptipResult
  {
    /// <summary>
    /// if IsTemplateText true, than is temaplte else only plain text 
    /// </summary>
    public bool IsTemplateText { get; set; }

    /// <summary>
    /// this text is used when <see cref="IsTemplateText"/> is false
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    /// this text is used when <see cref="IsTemplateText"/> is true
    /// </summary>
    public string Result { get; set; }

    public Geometry Geometry { get; set; }
    public Color Color { get; set; }

    /// <summary>
    /// Copies the arguments as given; nothing is checked, so null text or geometry passes through.
    /// </summary>
    public static MaptipResult Create(bool isTemplateText, string text, string result, Geometry geometry, Color color)
    {
      return new MaptipResult{IsTemplateText = isTemplateText, Text = text, Result = result, Geometry = geometry, Color = color};
    }
  }
}
