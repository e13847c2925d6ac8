/*
 * A coordinate-system choice whose display Name is simply its Id.
 */
namespace WELNEVEL.JalnoRio.Coords;

public class CoordsItem
{
    public string Name => Id;
    public string Id;

    public CoordsItem(string id)
    {
        this.Id = id;
    }
}
