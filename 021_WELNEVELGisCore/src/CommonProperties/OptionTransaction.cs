/*
 * Holds an original properties object alongside a copy of it.
 */
namespace WELNEVEL.GisCore.CommonProperties
{
    public class OptionTransaction
    {
        public ICommonProperties Original { get; set; }
        public ICommonProperties Copy { get; set; }
    }
}
