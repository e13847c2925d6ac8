using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WELNEVEL.Commons.EsriUtils.XamlSymbol
{
	public static class XamlToBitmapConverter
	{
		private static void Convert(Control control, Stream result, bool doCenter, int? height = null, int? width = null, double? scale = null)
		{
			// A white background is painted so transparent areas of the template come out white in
			// the PNG.
			control.Background = Brushes.White;

			// measure the size of the symbol
			Size desiredSize = ((width != null) && (height != null)) ?
				new Size(width.Value, height.Value) :
				RetrieveDesiredSize(control);

			// Scale applies after sizing, so an explicit 32x32 with scale 1.5 renders a 48x48
			// bitmap.
			if (scale != null)
			{
				desiredSize = new Size(desiredSize.Width * scale.Value, desiredSize.Height * scale.Value);
			}

			// When centering, the control is shifted up and left by half its size and given double
			// the room, so its middle lands on the bitmap origin; for a 20x10 symbol the rect is
			// (-10,-5,40,20) and only the lower-right quarter falls inside the 20x10 bitmap.
			Rect symbolRect = doCenter ?
				new Rect(desiredSize.Width / -2, desiredSize.Height / -2, 2 * desiredSize.Width, 2 * desiredSize.Height) :
				new Rect(0, 0, 2 * desiredSize.Width, 2 * desiredSize.Height);
			// place coordinates on the graphic
			RenderTargetBitmap bmp =
				new RenderTargetBitmap((int)desiredSize.Width, (int)desiredSize.Height, 96, 96, PixelFormats.Pbgra32);
			// Arrange must run before Render, otherwise the control has no layout and renders
			// empty.
			control.Arrange(symbolRect);
			bmp.Render(control);
			// return the final symbol
			PngBitmapEncoder encoder = new PngBitmapEncoder();
			encoder.Frames.Add(BitmapFrame.Create(bmp));

			encoder.Save(result);
		}

		private static byte[] ConvertAndGetData(Control control, bool doCenter, int? height = null, int? width = null, double? scale = null)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				Convert(control, ms, doCenter, height, width, scale);

				return ms.ToArray();
			}
		}

		private static void ConvertAndSaveImage(Control control, string path, bool doCenter, int? height = null, int? width = null, double? scale = null)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				Convert(control, ms, doCenter, height, width, scale);

				// A blank path skips the file write, though the PNG is still rendered.
				if (!String.IsNullOrWhiteSpace(path))
				{
					System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(ms);
					bmp.Save(path, System.Drawing.Imaging.ImageFormat.Png);
				}
			}
		}

		/// <summary>
		/// Measuring against infinite space gives the control's natural size; a template with no
		/// fixed size can yield zero, and a zero-sized RenderTargetBitmap throws.
		/// </summary>
		private static Size RetrieveDesiredSize(Control control)
		{
			Size infiniteSpace = new Size(Double.PositiveInfinity, Double.PositiveInfinity);
			// use the measure method to request the control to measure itself
			control.Measure(infiniteSpace);
			Size desiredSize = control.DesiredSize;
			return desiredSize;
		}

		/// <summary>
		/// Создаёт данные изображения на основе объекта и его темплэйта
		/// </summary>
		/// <param name="o">Объект, который становится контекстом отображения</param>
		/// <param name="template">Темплейт, которые становится отображением для объекта</param>
		/// <param name="doCenter">Отображать объект по центру. Если false - отображается в углу</param>
		/// <param name="height">Высота</param>
		/// <param name="width">Ширина</param>
		/// <returns>Данные для отображения в формате Png</returns>
		public static byte[] GetImageData(this object o, ControlTemplate template, bool doCenter = true, int? width = null, int? height = null, double? scale = null)
		{
			byte[] result;

			UserControl symbol = new UserControl { Template = template, DataContext = o };
			if (width != null)
			{
				symbol.Width = width.Value;
			}
			if (height != null)
			{
				symbol.Height = height.Value;
			}

			// Note the call passes height before width, matching the private signature, unlike
			// this method's own parameter order.
			result = ConvertAndGetData(symbol, doCenter, height, width, scale);

			return result;
		}

		public static byte[] GetImageData(ControlTemplate template, bool doCenter = true, double? scale = null)
		{
			byte[] result;

			UserControl symbol = new UserControl { Template = template };

			result = ConvertAndGetData(symbol, doCenter, width: null, height: null, scale: scale);

			return result;
		}
	}
}
