using System.Windows.Controls;

namespace GisPublicContracts.Graphic.VoxSiren
{
    /// <summary>
    /// Declares a ContentControl subclass with an empty constructor and no members.
    /// </summary>
    public class VoxSirenSymbolControl : ContentControl
    {
        public VoxSirenSymbolControl()
        {
        }
    }
}
