/*
 * A named tree node whose ObjectsList holds its children; IsExpanded and IsSelected are plain
 * flags that raise no change notification.
 */
using System.Collections.ObjectModel;

namespace WELNEVEL.CatalogModel.Model
{
    public class TreeFolderObject : ITreeObjectValue
    {

        public string Name { get; set; }

        public ObservableCollection<object> ObjectsList { get; set; }

        public bool IsExpanded { get; set; }

        public bool IsSelected { get; set; }

    }
}
