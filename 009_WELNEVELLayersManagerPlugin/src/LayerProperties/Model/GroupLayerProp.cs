/*
 * Grid model for a group layer; it adds nothing to the shared LayerProp fields.
 */
using WELNEVEL.LayersManagerPlugin.LayerProperties.Model.Base;

namespace WELNEVEL.LayersManagerPlugin.LayerProperties.Model
{
    public class GroupLayerProp : LayerProp
    {
    }
}
