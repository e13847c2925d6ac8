using System.Threading.Tasks;

namespace WELNEVEL.JalnoRio;

/// <summary>
/// The main map view model as the map plugin sees it.
/// </summary>
public interface IMapViewModel
{
    Task RefreshExtent();
}
