/*
 * Loads picture marker symbols from resources embedded in an assembly, by default the one calling
 * these methods; the async method returns the creation task, and the other waits for its Result.
 */
using Esri.ArcGISRuntime.Symbology;
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace WELNEVEL.Commons.EsriUtils.Symbols
{
	public class SymbolsUtils
	{
		public static Task<PictureMarkerSymbol> GetPictureMarkerSymbolAsync(string name, Assembly assembly = null)
		{
			assembly ??= Assembly.GetCallingAssembly();
			return PictureMarkerSymbol.CreateAsync(assembly?.GetManifestResourceStream(name));
		}

		public static PictureMarkerSymbol GetPictureMarkerSymbol(string name, Assembly assembly = null)
		{
			assembly ??= Assembly.GetCallingAssembly();
			return PictureMarkerSymbol.CreateAsync(assembly != null ? assembly.GetManifestResourceStream(name) : null).Result;
		}
	}
}
