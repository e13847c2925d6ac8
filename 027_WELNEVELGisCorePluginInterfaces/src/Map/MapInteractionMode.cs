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
		OrGisAction = 4
	}
}
