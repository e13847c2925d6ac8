// Stand-in for Telerik UI for WPF: RadWindow joins the Telerik XAML namespace from this assembly.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
