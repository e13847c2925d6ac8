// Stand-in for Telerik UI for WPF: the docking layout as XML (which pane, by its serialization tag, is hidden) and the element-tree search.
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace Telerik.Windows.Controls
{
    public partial class RadDocking
    {
        public void SaveLayout(Stream destination)
        {
            var root = new XElement("RadDocking", Panes.Select(pane => new XElement(pane is RadDocumentPane ? "RadDocumentPane" : "RadPane",
                new XAttribute("SerializationTag", pane.GetValue(SerializationTagProperty) ?? string.Empty),
                new XAttribute("IsHidden", pane.IsHidden))));
            new XDocument(root).Save(destination);
        }

        // Panes named in the layout take its IsHidden; panes it does not name stay as they are.
        public void LoadLayout(Stream source)
        {
            var states = XDocument.Load(source).Descendants()
                .Where(e => e.Attribute("SerializationTag") != null && e.Attribute("IsHidden") != null)
                .GroupBy(e => (string)e.Attribute("SerializationTag"))
                .ToDictionary(g => g.Key, g => (bool)g.First().Attribute("IsHidden"));
            foreach (var pane in Panes)
                if (pane.GetValue(SerializationTagProperty) is string tag && states.TryGetValue(tag, out var hidden))
                    pane.IsHidden = hidden;
        }
    }

    public static class ChildrenOfTypeExtensions
    {
        // Every descendant of the given type in the logical and visual trees, each once.
        public static IEnumerable<T> ChildrenOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            var seen = new HashSet<DependencyObject> { element };
            var pending = new Stack<DependencyObject>();
            pending.Push(element);
            while (pending.Count > 0)
            {
                var current = pending.Pop();
                var children = LogicalTreeHelper.GetChildren(current).OfType<DependencyObject>();
                if (current is Visual)
                    children = children.Concat(Enumerable.Range(0, VisualTreeHelper.GetChildrenCount(current)).Select(i => VisualTreeHelper.GetChild(current, i)));
                foreach (var child in children.Where(seen.Add))
                {
                    if (child is T match) yield return match;
                    pending.Push(child);
                }
            }
        }
    }
}
