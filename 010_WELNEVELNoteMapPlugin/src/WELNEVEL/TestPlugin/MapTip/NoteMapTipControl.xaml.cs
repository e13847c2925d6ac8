using System.Windows.Controls;

namespace WELNEVEL.TestPlugin.MapTip;

/// <summary>
/// Interaction logic for NoteMapTipControl.xaml.
/// </summary>
public partial class NoteMapTipControl : UserControl
{
    /// <summary>
    /// Code-behind only; the XAML declares no content.
    /// </summary>
    public NoteMapTipControl()
    {
        InitializeComponent();
    }
}
