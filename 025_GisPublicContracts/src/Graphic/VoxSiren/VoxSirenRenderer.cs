/*
 * Builds the siren renderer. Every siren draws the 20-pixel ES.png marker. A graphic whose
 * Selected attribute holds the text "true" instead draws a 26-pixel yellow marker combined with
 * the same image.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Threading.Tasks;

namespace GisPublicContracts.Graphic.VoxSiren
{
    public class VoxSirenRenderer
    {
        private static async Task<UniqueValue> AddUniqueValue(Assembly assembly, String label, object value, String image)
        {
            var stream = assembly.GetManifestResourceStream(image);
            if (stream == null)
                return null;


            var symbol = await PictureMarkerSymbol.CreateAsync(stream);
            symbol.Width = 26;
            symbol.Height = 26;

            return new UniqueValue(label, label, symbol, value);
        }
        public static async Task<Renderer> GetVoxSirenRenderer()
        {
            // ES.png is read from the assembly that defines PegasRenderer, so it must be embedded
            // there under this exact name.
            var _assembly = Assembly.GetAssembly(typeof(GisPublicContracts.Graphic.Pegas.PegasRenderer));
            UniqueValueRenderer renderer = new UniqueValueRenderer();

            //pro nezapnute sireny
            var stream = _assembly.GetManifestResourceStream("GisPublicContracts.Graphic.VoxSiren.Images.ES.png"); //ES.png - elektronicky zvon
            var symbol = await PictureMarkerSymbol.CreateAsync(stream);
            symbol.Width = 20;
            symbol.Height = 20;

            var compositeSymbol = new CompositeSymbol(new List<Symbol>() { symbol });
            renderer.DefaultSymbol = compositeSymbol;

            //pro selected jinak formované bublinky
            renderer.FieldNames.Add("Selected");

            var selectedSymbol = new SimpleMarkerSymbol()
            {
                Color = System.Drawing.Color.Yellow,
                Size = 26
            };

            // The yellow marker is 26 pixels against the image's 20, so combining the two makes a
            // selected siren stand out from the default symbol.
            var compositeSelectedSymbol = new CompositeSymbol(new List<Symbol>() { selectedSymbol, symbol });

            // The match is on the text "true", so any other value in Selected draws the default
            // symbol.
            renderer.UniqueValues.Add(new UniqueValue("", "", compositeSelectedSymbol, "true"));

            return renderer;
        }
    }
}
