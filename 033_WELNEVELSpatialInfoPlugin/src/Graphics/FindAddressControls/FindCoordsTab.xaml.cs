/*
 * Code-behind for the coordinate search tab. It binds a FindCoordsViewModel as DataContext, hands
 * the same instance to the masked coordinate input, and sizes the zoom and remove images from the
 * palette font size.
 */
using System.Windows.Controls;
using static Telerik.Windows.Controls.Windows8Palette;
using WELNEVEL.SpatialInfoPlugin.Interfaces;
using WELNEVEL.SpatialInfoPlugin.ViewModels;

namespace WELNEVEL.SpatialInfoPlugin.Graphics.FindAddressControls;

public partial class FindCoordsTab
{
    public FindCoordsTab(FindCoordsViewModel findCoordsViewModel)
    {
        InitializeComponent();
        DataContext = findCoordsViewModel;
        CoordsMaskedTextInput.FindCoordsViewModel = findCoordsViewModel;
        
        ZoomImage.Height =
            ZoomImage.Width = Palette.FontSizeXL;
        RemoveImage.Height =
            RemoveImage.Width = Palette.FontSizeXL;
    }
}
