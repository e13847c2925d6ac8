/*
 * Completion signature carrying an id, a result string, raw bytes and a file path; IWsdpPlugin
 * raises it.
 */
namespace WELNEVEL.GisCore.PluginInterfaces
{
  public delegate void GenerationCompletedHandler(long id, string res, byte[] data, string filePath);
}
