/*
 * Builds the renderer for ZPV features and classifies each feature into the ZpvTypeEnum value that
 * the renderer matches in its SymbolType attribute. GetZpvType splits features by the KcZdrojPv
 * code (4, 5, 9 or anything else) and by the Garantovany flag, which gives eight categories.
 * GetZpvRenderer maps each category to an embedded PNG through AddUniqueValue. Codes 4, 5 and 9
 * share the hydrant images, and the variant that is not guaranteed uses the separate neovereny
 * image.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using GisPublicContracts.IntegrationDTOs.ZpvDTO;
using System;
using System.Threading.Tasks;
using System.Reflection;
using System.Windows.Markup;
using System.Windows.Controls;
using GisPublicContracts.IntegrationDTOs;

namespace GisPublicContracts.Graphic.Zpv
{
    public class ZpvRenderer
    {
        public static async Task<Renderer> GetZpvRenderer()
        {
            var assembly = Assembly.GetAssembly(typeof(GisPublicContracts.Graphic.Zpv.ZpvRenderer));
            UniqueValueRenderer renderer = new UniqueValueRenderer();
            // The default symbol is drawn at 22 pixels, smaller than the 26-pixel unique value
            // symbols. The SymbolType field is registered only when this image is found.
            var stream = assembly.GetManifestResourceStream("GisPublicContracts.Graphic.Zpv.Images.ZdrojPV.png");
            if (stream != null)
            {
                var symbol = await PictureMarkerSymbol.CreateAsync(stream);
                symbol.Width = 22;
                symbol.Height = 22;
                renderer.FieldNames.Add("SymbolType");
                renderer.DefaultSymbol = symbol;
                renderer.DefaultLabel = "vsechno mimo hydrant a vytokovy stojan";
            }

            //vsechno mimo hydrant a vytokovy stojan
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "vsechno mimo hydrant a vytokovy stojan - overeny", ZpvTypeEnum.IsNot459Guaranteed.ToString(), "GisPublicContracts.Graphic.Zpv.Images.ZdrojPV.png"));
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "vsechno mimo hydrant a vytokovy stojan - neovereny", ZpvTypeEnum.IsNot459.ToString(), "GisPublicContracts.Graphic.Zpv.Images.ZdrojPV_neovereny.png"));
            //hydrant nadzemní
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "hydrant nadzemni - overeny", ZpvTypeEnum.Is4Guaranteed.ToString(), "GisPublicContracts.Graphic.Zpv.Images.Hydrant.png"));
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "hydrant nadzemni - neovereny", ZpvTypeEnum.Is4.ToString(), "GisPublicContracts.Graphic.Zpv.Images.Hydrant_neovereny.png"));
            //hydrant podzemní
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "hydrant podzemni - overeny", ZpvTypeEnum.Is5Guaranteed.ToString(), "GisPublicContracts.Graphic.Zpv.Images.Hydrant.png"));
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "hydrant podzemni - neovereny", ZpvTypeEnum.Is5.ToString(), "GisPublicContracts.Graphic.Zpv.Images.Hydrant_neovereny.png"));
            //Výtokový stojan
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "vytokovy stojan - overeny", ZpvTypeEnum.Is9Guaranteed.ToString(), "GisPublicContracts.Graphic.Zpv.Images.Hydrant.png"));
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "vytokovy stojan - neovereny", ZpvTypeEnum.Is9.ToString(), "GisPublicContracts.Graphic.Zpv.Images.Hydrant_neovereny.png"));

            

            return renderer;
        }

        /// <summary>
        /// Returns null when the resource name is not embedded. Otherwise it returns a 26 by 26
        /// marker that uses the label as both label and description.
        /// </summary>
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

        public static ZpvTypeEnum GetZpvType(ZpvFeature zpvFeature)
        {
            var kcZdrojPv = zpvFeature.KcZdrojPv;
            var garantovany = zpvFeature.Garantovany;

            // Codes other than 4, 5 and 9 form one category, split only by the flag. Example:
            // KcZdrojPv 5 with Garantovany false skips the first four branches and returns Is5.
            if (kcZdrojPv != 4 && kcZdrojPv != 5 && kcZdrojPv != 9 && garantovany)
            {
                return ZpvTypeEnum.IsNot459Guaranteed;
            }
            else if (kcZdrojPv != 4 && kcZdrojPv != 5 && kcZdrojPv != 9 && !garantovany)
            {
                return ZpvTypeEnum.IsNot459;
            }
            else if (kcZdrojPv == 4 && garantovany)
            {
                return ZpvTypeEnum.Is4Guaranteed;
            }
            else if (kcZdrojPv == 4 && !garantovany)
            {
                return ZpvTypeEnum.Is4;
            }
            else if (kcZdrojPv == 5 && garantovany)
            {
                return ZpvTypeEnum.Is5Guaranteed;
            }
            else if (kcZdrojPv == 5 && !garantovany)
            {
                return ZpvTypeEnum.Is5;
            }
            else if (kcZdrojPv == 9 && garantovany)
            {
                return ZpvTypeEnum.Is9Guaranteed;
            }
            else if (kcZdrojPv == 9 && !garantovany)
            {
                return ZpvTypeEnum.Is9;
            }

            return ZpvTypeEnum.Undefined;
        }
    }


}
