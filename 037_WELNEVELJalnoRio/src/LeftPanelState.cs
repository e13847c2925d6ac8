using WELNEVEL.Commons.Extensions.LocalizedAttributes;
using WELNEVEL.JalnoRio.Properties;

namespace WELNEVEL.JalnoRio;

/// <summary>
/// How the map's left panel is shown.
/// </summary>
public enum LeftPanelState
{
    [LocalizedDescription("Enum_LeftPanelState_None", typeof(Resources))]
    None,
    [LocalizedDescription("Enum_LeftPanelState_Compact", typeof(Resources))]
    Compact,
    [LocalizedDescription("Enum_LeftPanelState_Normal", typeof(Resources))]
    Normal
}
