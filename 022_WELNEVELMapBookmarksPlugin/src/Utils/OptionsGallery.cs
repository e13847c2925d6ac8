/*
 * A ribbon gallery that calls SelectionHelper.ClearSelection after the base handling of every
 * selection change.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace WELNEVEL.MapBookmarksPlugin.Utils
{
    public class OptionsGallery : RadRibbonGallery
    {
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SelectionHelper.ClearSelection();
        }
    }
}
