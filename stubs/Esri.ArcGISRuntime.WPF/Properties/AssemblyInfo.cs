// Stand-in for the Esri ArcGIS Maps SDK: the XAML namespace of the WPF controls and of the core types XAML names.
using System.Runtime.CompilerServices;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.esri.com/arcgis/runtime/2013", "Esri.ArcGISRuntime.UI.Controls")]
[assembly: XmlnsDefinition("http://schemas.esri.com/arcgis/runtime/2013", "Esri.ArcGISRuntime.UI", AssemblyName = "Esri.ArcGISRuntime")]
[assembly: XmlnsDefinition("http://schemas.esri.com/arcgis/runtime/2013", "Esri.ArcGISRuntime.Mapping", AssemblyName = "Esri.ArcGISRuntime")]
// The XAML compiler looks core types up in this assembly: forward the ones XAML names.
[assembly: TypeForwardedTo(typeof(Esri.ArcGISRuntime.UI.GraphicsOverlay))]
[assembly: TypeForwardedTo(typeof(Esri.ArcGISRuntime.Mapping.ArcGISSublayer))]
