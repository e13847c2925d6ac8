using System.Threading.Tasks;
using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  /// <summary>
  /// Work with bookmarks and default set up compositions
  /// </summary>
  public interface IMapBookmark
  {
    /// <summary>
    /// Get visibility of layer from default composition.
    /// </summary>
    /// <param name="id">Composition id</param>
    bool? GetVisibilityLayerFromDefault(string id);
    /// <summary>
    /// Rewrite direction info in all compositions.
    /// </summary>
    /// <param name="uuid">Direction uuid</param>
    /// <param name="isUsed">Used / unused</param>
    void RewriteDirectionToAllContexts(string uuid, bool? isUsed);
    /// <summary>
    /// Rewrite spatial info in all compositions.
    /// </summary>
    /// <param name="uuid">Spatial info uuid</param>
    /// <param name="isUsed">Used / unused</param>
    void RewriteSpatialInfoToAllContexts(string uuid, bool isUsed);
    /// <summary>
    /// Rewrite info in all compositions.
    /// </summary>
    /// <param name="uuid">Info uuid</param>
    /// <param name="isUsed">Used / unused</param>
    void RewriteInfoToAllContexts(string uuid, bool isUsed);
    /// <summary>
    /// Set default composition
    /// </summary>
    /// <param name="type">Type of bookmark: 1 default view (default composition)(<see cref="ContextType.DefaultView"/>), 2 incidents (incident bookmark) (<see cref="ContextType.IncidentView"/>), 3 predefined templates (<see cref="ContextType.MapTemplate"/>)</param>
    /// <param name="id">Id of bookmark</param>
    void SetContext(long type, long id);
    /// <summary>
    /// Use this event to open bookmarks in another plugin. 
    /// </summary>
    /// <remarks>E.g. When you open incident view, you need OSOS for show default value and only, than you can load another composition. </remarks>
    event ContextLoaded ContextLoaded;
    /// <summary>
    /// Apply default composition and clear if same not default composition exists
    /// </summary>
    Task ApplyDefault();
  }
}
