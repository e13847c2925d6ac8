/*
 * Code-behind type for a XAML resource dictionary; the constructor adds nothing.
 */
using System.Windows;

namespace WELNEVEL.NoteMapPlugin.Graphics
{
    public partial class ResourceDictionary : System.Windows.ResourceDictionary
    {
        public ResourceDictionary()
        {
        }
    }
}
