/*
 * A local tile cache entry whose RealPath gives the containing folder when Path names a file
 * ending in cdi, and otherwise gives Path unchanged.
 */
using WELNEVEL.CatalogModel.Model.CatalogSerializeObjects;

namespace WELNEVEL.CatalogModel.Model.LocalTileCacheLayerModel
{
    public class LocalTileCacheLayer : BaseCatalogObect
    {
        #region Public properties

        public string Path { get; set; }

        public string RealPath
        {
            get
            {
                // Example: C:\tiles\conf.cdi returns C:\tiles. The comparison is case-sensitive; a
                // null Path, a path under three characters, or a cdi path without a backslash
                // makes Substring throw.
                if (Path.Substring(Path.Length - 3) == "cdi")
                {
                    return Path.Substring(0, Path.LastIndexOf("\\", System.StringComparison.Ordinal));
                }

                return Path;
            }
        }

        #endregion
    }
}
