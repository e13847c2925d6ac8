/*
 * Immutable description of one drawable item: id, type, name, the geometry mode and symbol for
 * drawing it, a preview image and a labelable flag, all set once through the constructor;
 * IsLabelable defaults to false.
 */
using System.Windows.Media.Imaging;
using Esri.ArcGISRuntime.Symbology;

namespace WELNEVEL.OSOSPlugin.Model
{
	public class DrawingObject
	{
		public GeometryMode GeometryMode { get; private set; }
		public Symbol Symbol { get; private set; }
		public BitmapImage Image { get; private set; }
		public string Name { get; private set; }
		public string Id { get; private set; }
		public string Type { get; private set; }
		public bool IsLabelable { get; private set; }

		public DrawingObject(string id, string type, string name, GeometryMode geometryMode, Symbol symbol, BitmapImage image, bool isLabelable = false)
		{
			Id = id;
			GeometryMode = geometryMode;
			Symbol = symbol;
			Image = image;
			Type = type;
			Name = name;
			IsLabelable = isLabelable;
		}
	}
}
