using System.Threading.Tasks;
using Esri.ArcGISRuntime.Symbology;
using GisPublicContracts.Graphic;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;

namespace WELNEVEL.OrGISPlugin;

public static class FeatureTypesExtensions
{
    /// <summary>
    /// The generic feature's symbol, as PublicSymbols draws it for the type, selection and order.
    /// </summary>
    public static Task<Symbol> GetFeatureSymbol(this FeatureTypes type, bool selected, int order) =>
        PublicSymbols.GetFeatureSymbol(type, selected, order);
}
