/*
 * Lists the kinds of term action symbols: plan and active variants, closures, roadworks and flag
 * colours. Values run from 0 to 17 in declaration order.
 */
namespace GisPublicContracts.Graphic.TermAction
{
    public enum TermActionTypeEnum
    {
        GenericPlan,
        GenericActive,
        BurningPlan,
        BurningActive,
        BurningBan,
        FireworkActive,
        FireworkPlan,
        ClosurePlan,
        ClosureFull,
        ClosurePartial,
        Roadworks,
        NDIC,
        FlagRed,
        FlagGreen,
        FlagBlue,
        FlagYellow,
        FlagCyan,
        FlagBlack
    }
}
