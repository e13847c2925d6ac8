/*
 * Lists ZPV values, with Undefined as the zero default.
 */
namespace GisPublicContracts.Graphic.Zpv
{
	public enum ZpvTypeEnum
	{
		Undefined,
		IsNot459Guaranteed,
		IsNot459,
		Is4Guaranteed,
		Is4,
		Is5Guaranteed,
		Is5,
		Is9Guaranteed,
		Is9
	}
}
