using System.Windows.Controls;
using Telerik.Windows.Controls.Windows8Palette;
using WELNEVEL.GisCore.Events;
using WELNEVEL.GisCore.Events.CustomEvents;
using WELNEVEL.GisCore.LayerLogic;
using WELNEVEL.GisCore.Utils;
using WELNEVEL.SpatialInfoPlugin.Interfaces;
using WELNEVEL.SpatialInfoPlugin.ViewModels;

namespace WELNEVEL.SpatialInfoPlugin.Graphics.FindAddressControls;

public partial class FindCoordsTab
{
    public FindCoordsTab(FindCoordsViewModel findCoordsViewModel)
    {
        InitializeComponent();
        DataContext = findCoordsViewModel;
        // The masked input needs the view model directly as well as through the data context.
        CoordsMaskedTextInput.FindCoordsViewModel = findCoordsViewModel;
        
        ZoomImage.Height =
            ZoomImage.Width = Palette.FontSizeXL;
        RemoveImage.Height =
            RemoveImage.Width = Palette.FontSizeXL;
    }
}
