// Stand-in for the Esri ArcGIS Maps SDK WPF Toolkit: the XAML namespaces its controls are named under.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.esri.com/arcgis/runtime/2013", "Esri.ArcGISRuntime.Toolkit.UI.Controls")]
[assembly: XmlnsDefinition("http://schemas.esri.com/arcgis/runtime/2013/toolkit", "Esri.ArcGISRuntime.Toolkit.UI.Controls")]
