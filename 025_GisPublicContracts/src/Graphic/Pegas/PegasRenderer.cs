using Esri.ArcGISRuntime.Symbology;
using System.Reflection;
using System.Threading.Tasks;

namespace GisPublicContracts.Graphic.Pegas
{
    /// <summary>
    /// Builds the renderer for Pegas base stations, keyed on the "BsmOs" field.
    /// </summary>
    public class PegasRenderer
    {
        /// <summary>
        /// Every station is drawn with the Pegas picture; the field and default symbol are set only
        /// when the image resource is found.
        /// </summary>
        public static async Task<Renderer> GetPegasRenderer()
        {
            var assembly = Assembly.GetAssembly(typeof(PegasRenderer));
            var renderer = new UniqueValueRenderer();
            var stream = assembly.GetManifestResourceStream("GisPublicContracts.Graphic.Pegas.Images.Pegas.png");
            if (stream != null)
            {
                var symbol = await PictureMarkerSymbol.CreateAsync(stream);
                symbol.Width = 26;
                symbol.Height = 26;
                renderer.FieldNames.Add("BsmOs");
                renderer.DefaultSymbol = symbol;
                renderer.DefaultLabel = "Pegas";
            }

            return renderer;
        }
    }
}
