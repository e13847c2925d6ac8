using WELNEVEL.Commons.Utils.TemplateResolver;

namespace WELNEVEL.InfoLayerPlugin.Models;

/// <summary>
/// A link offered for every clicked point; its text takes the point's {#X} {#Y} {#X_ROUND}
/// {#Y_ROUND} {#LAT} {#LON}.
/// </summary>
public class StaticInfoTemplate
{
    public string DisplayName { get; set; }
    public string Text { get; set; }

    public string GetText(Dictionary<string, object> attributes) => TemplateResolver.ResultTemplate(attributes, Text);
}
