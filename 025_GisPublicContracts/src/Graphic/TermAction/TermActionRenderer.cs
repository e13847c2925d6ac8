/*
 * Builds an ArcGIS unique value renderer that draws term actions as 26-pixel picture markers, and
 * classifies a term action into a TermActionTypeEnum category. GetTermActionType turns a start
 * time and two numeric type codes into that category, and the renderer matches the SymbolType
 * attribute against the category names. Each image is an embedded PNG loaded through
 * AddUniqueValue. Categories without an entry of their own, such as FireworkPlan, GenericActive
 * and GenericPlan, fall back to the default GenericPlan image.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using System.Reflection;
using System;
using System.Threading.Tasks;

namespace GisPublicContracts.Graphic.TermAction
{
    public class TermActionRenderer
    {
        public static async Task<Renderer> GetTermActionRenderer()
        {
            // The PNGs are looked up in the assembly that defines OrGISProxy, so they must be
            // embedded there under exactly these names.
            var assembly = Assembly.GetAssembly(typeof(OrGISProxy));
            UniqueValueRenderer renderer = new UniqueValueRenderer();
            var stream = assembly.GetManifestResourceStream("GisPublicContracts.Graphic.TermAction.TermActionType.GenericPlan.png");
            // The SymbolType field and the default symbol are set only when the GenericPlan image
            // is found.
            if (stream != null)
            {
                var symbol = await PictureMarkerSymbol.CreateAsync(stream);
                symbol.Width = 26;
                symbol.Height = 26;
                renderer.FieldNames.Add("SymbolType");
                renderer.DefaultSymbol = symbol;
                renderer.DefaultLabel = "Obecný";
            }

            // Each entry keys on the enum member's name, so renaming a TermActionTypeEnum member
            // changes the text that SymbolType must hold. The first argument is a group label
            // shared by several entries.
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "Pálení", TermActionTypeEnum.BurningPlan.ToString(), "GisPublicContracts.Graphic.TermAction.TermActionType.BurningPlan.png"));
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "Pálení", TermActionTypeEnum.BurningActive.ToString(), "GisPublicContracts.Graphic.TermAction.TermActionType.BurningActive.png"));
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "Pálení", TermActionTypeEnum.BurningBan.ToString(), "GisPublicContracts.Graphic.TermAction.TermActionType.BurningBan.png"));
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "Pálení", TermActionTypeEnum.FireworkActive.ToString(), "GisPublicContracts.Graphic.TermAction.TermActionType.FireworkActive.png"));
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "Uzavírky", TermActionTypeEnum.ClosureFull.ToString(), "GisPublicContracts.Graphic.TermAction.TermActionType.ClosureFull.png"));
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "Uzavírky", TermActionTypeEnum.ClosurePartial.ToString(), "GisPublicContracts.Graphic.TermAction.TermActionType.ClosurePartial.png"));
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "Uzavírky", TermActionTypeEnum.ClosurePlan.ToString(), "GisPublicContracts.Graphic.TermAction.TermActionType.ClosurePlan.png"));
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "Uzavírky", TermActionTypeEnum.NDIC.ToString(), "GisPublicContracts.Graphic.TermAction.TermActionType.NDIC.png"));
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "Uzavírky", TermActionTypeEnum.Roadworks.ToString(), "GisPublicContracts.Graphic.TermAction.TermActionType.Roadworks.png"));
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "Praporky", TermActionTypeEnum.FlagBlack.ToString(), "GisPublicContracts.Graphic.TermAction.TermActionType.FlagBlack.png"));
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "Praporky", TermActionTypeEnum.FlagCyan.ToString(), "GisPublicContracts.Graphic.TermAction.TermActionType.FlagCyan.png"));
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "Praporky", TermActionTypeEnum.FlagYellow.ToString(), "GisPublicContracts.Graphic.TermAction.TermActionType.FlagYellow.png"));
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "Praporky", TermActionTypeEnum.FlagBlue.ToString(), "GisPublicContracts.Graphic.TermAction.TermActionType.FlagBlue.png"));
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "Praporky", TermActionTypeEnum.FlagGreen.ToString(), "GisPublicContracts.Graphic.TermAction.TermActionType.FlagGreen.png"));
            renderer.UniqueValues.Add(await AddUniqueValue(assembly, "Praporky", TermActionTypeEnum.FlagRed.ToString(), "GisPublicContracts.Graphic.TermAction.TermActionType.FlagRed.png"));
            


            return renderer;
        }

        /// <summary>
        /// Loads one embedded image as a 26 by 26 picture marker and pairs it with the value, using
        /// the label as both label and description. Returns null when the named resource is not
        /// embedded.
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

        public static TermActionTypeEnum GetTermActionType(DateTime? startTime, Int64 typeId, Int64 genTypeId)
        {
            // Active means a start time exists and lies before the current local time, so a null
            // start time always counts as planned.
            var isActive = (startTime != null && startTime < DateTime.Now); 

           

            // Branch order decides the result. Every type 4 action returns in the first five
            // branches: generic type 24 gives BurningBan whatever the time, 5 gives the firework
            // pair, and any other value gives the burning pair. Example: typeId 4, genTypeId 5,
            // start an hour ago gives FireworkActive.
            if (typeId == 4 && isActive && genTypeId != 24 && genTypeId != 5)
            {
                return TermActionTypeEnum.BurningActive;
            }
            else if (typeId == 4 && !isActive && genTypeId != 24 && genTypeId != 5)
            {
                return TermActionTypeEnum.BurningPlan;
            }
            else if (typeId == 4 && genTypeId == 24)
            {
                return TermActionTypeEnum.BurningBan;
            }
            else if (typeId == 4 && genTypeId == 5 && isActive)
            {
                return TermActionTypeEnum.FireworkActive;
            }
            else if (typeId == 4 && genTypeId == 5 && !isActive)
            {
                return TermActionTypeEnum.FireworkPlan;
            }
            else if (typeId == 1 && !isActive || typeId == 3 && !isActive)
            {
                // Any inactive action of type 1 or 3 stops here, so the flag branches below are
                // reached for type 1 only when it is active. Example: typeId 1, genTypeId 12 and a
                // null start time give ClosurePlan, not FlagGreen.
                return TermActionTypeEnum.ClosurePlan;
            }
            else if (genTypeId == 1 && isActive)
            {
                // The next four branches ignore typeId. Generic type 3 gives ClosurePartial when
                // inactive and Roadworks when active.
                return TermActionTypeEnum.ClosureFull;
            }
            else if (genTypeId == 3 && !isActive) 
            {
                return TermActionTypeEnum.ClosurePartial;
            }
            else if (genTypeId == 7 && isActive)
            {
                return TermActionTypeEnum.NDIC;
            }
            else if (genTypeId == 3 && isActive)
            {
                return TermActionTypeEnum.Roadworks;
            }
            else if (typeId == 1 && genTypeId == 11)
            {
                // Generic types 11 to 16 choose a flag colour for an active type 1 action.
                return TermActionTypeEnum.FlagRed;
            }
            else if (typeId == 1 && genTypeId == 12)
            {
                return TermActionTypeEnum.FlagGreen;
            }
            else if (typeId == 1 && genTypeId == 13)
            {
                return TermActionTypeEnum.FlagBlue;
            }
            else if (typeId == 1 && genTypeId == 14)
            {
                return TermActionTypeEnum.FlagYellow;
            }
            else if (typeId == 1 && genTypeId == 15)
            {
                return TermActionTypeEnum.FlagCyan;
            }
            else if (typeId == 1 && genTypeId == 16)
            {
                return TermActionTypeEnum.FlagBlack;
            }
           
            else if (isActive)
            {
                // Whatever no earlier branch matched becomes GenericActive when active and
                // GenericPlan otherwise.
                return TermActionTypeEnum.GenericActive;
            }

            return TermActionTypeEnum.GenericPlan;

        }
    }
}
