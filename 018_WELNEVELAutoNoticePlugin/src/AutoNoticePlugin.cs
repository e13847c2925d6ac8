/*
 * Declares a single plugin with a fixed title. Every lifecycle override, including Dispose, has an
 * empty body.
 */
using WELNEVEL.GisCore.PluginComponents;

namespace WELNEVEL.AutoNoticePlugin;

public class AutoNoticePlugin : SinglePlugin
{
    public override string Title => "Automatickě upozornění";

    public override void ContentRendered()
    {
        
    }

    public override void Initialized()
    {
        
    }

    public override void OnImportsSatisfied()
    {
        
    }
    protected override void Dispose(bool disposing)
    {
        
    }
}
