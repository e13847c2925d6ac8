/*
 * Code-behind for a coordinate panel that is its own DataContext. It exposes the coordinate view
 * model it is given, plus two commands that fold and unfold the map control's left panel by
 * setting its IsMinimalizedLeftPanel flag.
 */
using System.Windows.Controls;
using System.Windows.Input;
using WELNEVEL.Commons.Utils.WPF;

namespace WELNEVEL.JalnoRio.Coords;

public partial class CoordinatePanel : UserControl
{
    public CoordsViewModel CoordsViewModel { get; }
    
    private MapControl _mapWindow;
    public ICommand MinimalizeExpanderCmd
    {
        // The command is created on first read and then cached, so every binding gets the same
        // instance.
        get => _minimalizeExpanderCmd ??= new RelayCommand(p =>
        {
            _mapWindow.IsMinimalizedLeftPanel = true;
        });
    }

    private ICommand _minimalizeExpanderCmd;
    private ICommand _maximalizeExpanderCmd;
    
    
    public ICommand MaximalizeExpanderCmd =>
        _maximalizeExpanderCmd ??= new RelayCommand(p =>
        {
            _mapWindow.IsMinimalizedLeftPanel = false;
        });


    public CoordinatePanel(CoordsViewModel coordsViewModel, MapControl mapWindow)
    {
        DataContext = this;
        CoordsViewModel = coordsViewModel;
        _mapWindow = mapWindow;
        InitializeComponent();
    }
}
