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
        /// Every object is drawn with the object picture; the field and default symbol are set only
        /// when the image resource is found.
        /// </summary>
        public static async Task<Renderer> GetObjektRenderer()
        {
            var assembly = Assembly.GetAssembly(typeof(ObjectRenderer));
            var renderer = new UniqueValueRenderer();
            var stream = assembly.GetManifestResourceStream("GisPublicContracts.Graphic.Object.Images.Objekt.png");
            if (stream != null)
            {
                var symbol = await PictureMarkerSymbol.CreateAsync(stream);
                symbol.Width = 26;
                symbol.Height = 26;
                renderer.FieldNames.Add("Document");
                renderer.DefaultSymbol = symbol;
                renderer.DefaultLabel = "Objekt";
            }

            return renderer;
        }
    }
}
