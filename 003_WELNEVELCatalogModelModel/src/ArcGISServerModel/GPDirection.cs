/*
 * Parameter direction; Input shares value zero with EsriGPParameterDirectionInput.
 */
namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel;

public enum GPDirection
{
    EsriGPParameterDirectionInput,
    EsriGPParameterDirectionOutput,

    // Name the callers use.
    Input = EsriGPParameterDirectionInput
}
