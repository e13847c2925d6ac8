// Stand-in for Telerik UI for WPF: the password box, hosting a WPF PasswordBox (which cannot be derived from).
using System.Windows.Controls;

namespace Telerik.Windows.Controls;

public class RadPasswordBox : ContentControl
{
    private readonly PasswordBox _box = new();

    public RadPasswordBox() => Content = _box;

    public string Password { get => _box.Password; set => _box.Password = value; }
}
