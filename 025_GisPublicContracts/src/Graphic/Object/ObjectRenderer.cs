using Esri.ArcGISRuntime.Symbology;
using System.Reflection;
using System.Threading.Tasks;

namespace GisPublicContracts.Graphic.Object
{
    /// <summary>
    /// Builds the renderer for objects, keyed on the "Document" field.
    /// </summary>
    public class ObjectRenderer
    {
        /// <summary>
        /// Every object is drawn with the object picture.
        /// </summary>
        public static Task<Renderer> GetObjektRenderer() =>
            SinglePictureRenderer("GisPublicContracts.Graphic.Object.Images.Objekt.png", "Document", "Objekt");

        /// <summary>
        /// A renderer that draws everything with one embedded 26 px picture; the field and default symbol are set
        /// only when the image resource is found.
        /// </summary>
        internal static async Task<Renderer> SinglePictureRenderer(string image, string field, string label)
        {
            var renderer = new UniqueValueRenderer();
            var stream = Assembly.GetAssembly(typeof(ObjectRenderer)).GetManifestResourceStream(image);
            if (stream != null)
            {
                var symbol = await PictureMarkerSymbol.CreateAsync(stream);
                symbol.Width = 26;
                symbol.Height = 26;
                renderer.FieldNames.Add(field);
                renderer.DefaultSymbol = symbol;
                renderer.DefaultLabel = label;
            }

            return renderer;
        }
    }
}
