/*
 * Compact coordinate view that is its own DataContext and exposes the coordinate view model passed
 * to its constructor.
 */
using System.Windows.Controls;

namespace WELNEVEL.JalnoRio.Coords;

public partial class MinimalizedCoordinatePanel : UserControl
{
    public CoordsViewModel CoordsViewModel { get; }


    public MinimalizedCoordinatePanel(CoordsViewModel coordsViewModel)
    {
        CoordsViewModel = coordsViewModel;
        InitializeComponent();
        DataContext = this;
    }
}
