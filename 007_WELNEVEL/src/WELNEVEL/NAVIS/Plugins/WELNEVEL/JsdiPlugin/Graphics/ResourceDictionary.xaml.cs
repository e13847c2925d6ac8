namespace WELNEVEL.NAVIS.Plugins.WELNEVEL.JsdiPlugin.Graphics;

public partial class ResourceDictionary
{
}
