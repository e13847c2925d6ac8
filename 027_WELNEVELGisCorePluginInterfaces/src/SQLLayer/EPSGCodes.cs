using System.ComponentModel;

using WELNEVEL.Commons.Extensions.EnumExtensions;

namespace WELNEVEL.GisCore.PluginInterfaces.SQLLayer
{
	/// <summary>
	/// Codes of SpatialReference EPSG id
	/// </summary>
	[TypeConverter(typeof(EnumTypeConverter))]
	public enum EPSGCodes
	{
		// https://developers.arcgis.com/rest/services-reference/enterprise/using-spatial-references.htm
		// https://epsg.io/?q=gcs:4326 - not found base map client native library load failed

		[EnumDisplayName("EPSG 4326")]
		[LocalizeDescription("EPSG 4326 - WGS 84 ")]
		WGS84 = 4326,

		/// <summary>
		/// Enum values equal EPSG codes, so a member can be cast to int and used as a WKID.
		/// </summary>
		[EnumDisplayName("EPSG 5514")]
		[LocalizeDescription("EPSG 5514 - S-JTSK / Krovak East North (Esri 102067)")]
		SJTSK = 5514,

		/// <summary>
		/// The Ferro based S-JTSK variant, whose axes and origin differ from 5514.
		/// </summary>
		[EnumDisplayName("EPSG 2065 (používá Spojař!)")]
		[LocalizeDescription("EPSG 2065 - S-JTSK (Ferro) / Krovak South West")]
		NSJTSK = 2065,

		/// <summary>
		/// Zero is not an EPSG code; it asks for the system to be chosen from the coordinate
		/// values.
		/// </summary>
		[EnumDisplayName("Auto")] [LocalizeDescription("Auto - Interpretace souřadnice podle hodnoty")]
		Auto = 0,

		// Names the parts use for the codes above.
		Sjtsk = SJTSK, S_JTSK_East_North = SJTSK,
		EPSG2065 = NSJTSK, EPSG_2065 = NSJTSK, S_JTSK05_Modif_East_North = NSJTSK,
		EPSG4326 = WGS84, EPSG_4326 = WGS84
	}
}
