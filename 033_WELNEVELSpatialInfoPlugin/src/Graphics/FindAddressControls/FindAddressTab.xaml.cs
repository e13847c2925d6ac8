/*
 * Code-behind for the address search tab, which binds to a FindAddressViewModel and feeds it from
 * two result grids. Each mouse handler finds the FindAddressResult under the pointer through the
 * DataContext of the event's original source, trying FrameworkElement first and then
 * FrameworkContentElement. Hovering sets HoveredFindAddressResult. A click or double-click sets
 * SelectedFindAddressResult and then calls ZoomToSelected. A right-click builds the command
 * parameter for both context menus.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static Telerik.Windows.Controls.Windows8Palette;
using WELNEVEL.SpatialInfoPlugin.DAO;
using WELNEVEL.SpatialInfoPlugin.Models;
using WELNEVEL.SpatialInfoPlugin.ViewModels;

namespace WELNEVEL.SpatialInfoPlugin.Graphics.FindAddressControls;

public partial class FindAddressTab
{
    private readonly FindAddressViewModel _findAddressViewModel;

    public FindAddressTab(FindAddressViewModel findAddressViewModel)
    {
        InitializeComponent();
        this._findAddressViewModel = findAddressViewModel;
        DataContext = findAddressViewModel;
        // Sizes come from the Telerik Windows8 palette, so the text and images follow the
        // palette's font sizes.
        SearchWatermarkTextBox.FontSize = Palette.FontSizeL;
        RemoveImage.Height =
            RemoveImage.Width = Palette.FontSizeXL;
        ZoomImage.Height =
            ZoomImage.Width = Palette.FontSizeXL;
        // Both grids share one hover handler, so hovering either grid updates the same view-model
        // property.
        SimpleResultsGridView.PreviewMouseMove += ResultsGridView_PreviewMouseMove;
        TableResultsGridView.PreviewMouseMove += ResultsGridView_PreviewMouseMove;
    }


    private void ResultsGridView_PreviewMouseMove(object? sender, MouseEventArgs e)
    {
        var fr = e.OriginalSource as FrameworkElement;
        // Text elements such as Run are FrameworkContentElements, not FrameworkElements, so the
        // second cast catches hits on text inside a cell.
        var source = fr?.DataContext as FindAddressResult ?? (e.OriginalSource as FrameworkContentElement)?.DataContext as FindAddressResult;

        // Moving over space that has no row leaves the previous hovered result in place.
        if (source != null)
        {
            _findAddressViewModel.HoveredFindAddressResult = source;
        }
    }

    private void SpatialInfoGridView_OnMouseDoubleClick(object? sender, MouseButtonEventArgs e)
    {
        var fr = e.OriginalSource as FrameworkElement;
        var source = fr?.DataContext as FindAddressResult ?? (e.OriginalSource as FrameworkContentElement)?.DataContext as FindAddressResult;

        if (source != null)
        {
            _findAddressViewModel.SelectedFindAddressResult = source;
        }

        // Runs even when no row was hit, so it zooms to whatever was selected before.
        _findAddressViewModel.ZoomToSelected();
    }

    /// <summary>
    /// Every top-level menu item in both context menus receives the same parameter built from the
    /// clicked row; with no row under the cursor the candidate passed is null.
    /// </summary>
    private void ResultsGridView_OnMouseRightButtonDown(object? sender, MouseButtonEventArgs e)
    {
        var fr = e.OriginalSource as FrameworkElement;
        var source = fr?.DataContext as FindAddressResult ?? (e.OriginalSource as FrameworkContentElement)?.DataContext as FindAddressResult;

        foreach (var item in TableResultsContextMenu.Items.OfType<Telerik.Windows.Controls.RadMenuItem>())
        {
            // GetLocationInfoDictionary runs once for each menu item, not once per click.
            item.CommandParameter = _findAddressViewModel.GetLocationInfoDictionary(source?.AddressCandidate);
        }

        foreach (var item in SimpleResultsContextMenu.Items.OfType<Telerik.Windows.Controls.RadMenuItem>())
        {
            item.CommandParameter = _findAddressViewModel.GetLocationInfoDictionary(source?.AddressCandidate);
        }
    }

    private void SimpleResultsGridView_OnMouseDown(object? sender, MouseButtonEventArgs e)
    {
        var fr = e.OriginalSource as FrameworkElement;
        var source = fr?.DataContext as FindAddressResult ?? (e.OriginalSource as FrameworkContentElement)?.DataContext as FindAddressResult;

        if (source != null)
        {
            _findAddressViewModel.SelectedFindAddressResult = source;
        }

        // As with the double-click, a press outside any row still zooms to the previous selection.
        _findAddressViewModel.ZoomToSelected();
    }
}
