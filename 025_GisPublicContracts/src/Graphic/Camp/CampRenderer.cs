/*
 * Builds an ArcGIS unique-value renderer for camps from PNG icons embedded in this assembly.
 * Features are matched on their IsPlanned field. The strings "False" and "True" select the normal
 * and the planned camp icon, both drawn at 26 by 26, and any other value gets the normal icon at
 * 22 by 22 as the default symbol.
 */
using Esri.ArcGISRuntime.Symbology;
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace GisPublicContracts.Graphic.Camp
{
    public class CampRenderer
    {
        public static async Task<Renderer> GetCampRenderer()
        {
            var resAssembly = Assembly.GetAssembly(typeof(CampRenderer));            
            var campRenderer = new Esri.ArcGISRuntime.Symbology.UniqueValueRenderer();
            var stream = resAssembly.GetManifestResourceStream("GisPublicContracts.Graphic.Camp.CampType.Camp.png");

            // The IsPlanned field name and the default symbol are set only when the base icon
            // resource exists. Without that resource the renderer has no field to match on.
            if (stream != null)
            {
                var pictureMarkerSymbol = await Esri.ArcGISRuntime.Symbology.PictureMarkerSymbol.CreateAsync(stream);
                pictureMarkerSymbol.Width = 22;
                pictureMarkerSymbol.Height = 22;
                campRenderer.FieldNames.Add("IsPlanned");
                campRenderer.DefaultSymbol = pictureMarkerSymbol;
                campRenderer.DefaultLabel = "tabor";
            }

            // bool.ToString yields "False" and "True", and these strings are the values the
            // IsPlanned field is compared with.
            campRenderer.UniqueValues.Add(await AddUniqueValue(resAssembly, "tabor", false.ToString(), "GisPublicContracts.Graphic.Camp.CampType.Camp.png"));
            campRenderer.UniqueValues.Add(await AddUniqueValue(resAssembly, "tabor planovany", true.ToString(), "GisPublicContracts.Graphic.Camp.CampType.CampPlanned.png"));
            
            return campRenderer;
        }

        /// <summary>
        /// Loads the named embedded image and returns null if the resource is missing. Otherwise it
        /// wraps the image in a 26 by 26 marker and uses the label as both the label and the
        /// description of the unique value.
        /// </summary>
        private static async Task<UniqueValue> AddUniqueValue(Assembly assembly, string label, object value, string image)
        {
            var stream = assembly.GetManifestResourceStream(image);

            if (stream == null)
            {
                return null;
            }
            var pictureMarkerSymbol = await Esri.ArcGISRuntime.Symbology.PictureMarkerSymbol.CreateAsync(stream);
            pictureMarkerSymbol.Width = 26;
            pictureMarkerSymbol.Height = 26;

            return new UniqueValue(label, label, pictureMarkerSymbol, value);
        }
    }
}
