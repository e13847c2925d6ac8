using Esri.ArcGISRuntime.Symbology;
using System.Threading.Tasks;

namespace GisPublicContracts.Graphic.Pegas
{
    /// <summary>
    /// Builds the renderer for Pegas base stations, keyed on the "BsmOs" field.
    /// </summary>
    public class PegasRenderer
    {
        /// <summary>
        /// Every station is drawn with the Pegas picture.
        /// </summary>
        public static Task<Renderer> GetPegasRenderer() =>
            Object.ObjectRenderer.SinglePictureRenderer("GisPublicContracts.Graphic.Pegas.Images.Pegas.png", "BsmOs", "Pegas");
    }
}
