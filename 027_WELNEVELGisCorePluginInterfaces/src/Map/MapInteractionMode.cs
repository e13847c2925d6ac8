namespace WELNEVEL.GisCore.PluginInterfaces.Map
{
	/// <summary>
	/// Mode of interaction with the map
	/// </summary>
	public enum MapInteractionMode
	{
		/// <summary>
		/// Explicit values let the mode be stored or compared as a number; keep them stable.
		/// </summary>
		Normal = 0,
		Info = 1,
		Measure = 2,
		Drawing = 3,
		OrGisAction = 4,
		ParallelProjection = 5,

		// Names the parts use for the modes above: the normal mode pans, zooms and identifies.
		None = Normal, PanAndZoom = Normal, IdentifyAll = Normal,
		IdentifyInfo = Info,
		Edit = Measure,
		Action = OrGisAction
	}
}
