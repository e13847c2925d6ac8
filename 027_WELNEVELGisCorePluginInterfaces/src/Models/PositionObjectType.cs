using System;

namespace WELNEVEL.GisCore.PluginInterfaces.Models
{
	/// <summary>
	/// Type of object <see cref="PositionObject"/>
	/// </summary>
	public enum PositionObjectType
	{
		/// <summary>
		/// First member, so it is the default value of an unset field.
		/// </summary>
		Uknown,
		Incident,
		Default = Uknown
	}
}
