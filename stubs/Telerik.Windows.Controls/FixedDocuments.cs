// Stand-in for Telerik Document Processing (fixed documents): pages with images, exported as a PDF of one JPEG image a page.
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Documents.Fixed.Model.Resources;

namespace Telerik.Windows.Documents.Fixed.Model.Resources
{
    public class ImageSource(BitmapSource bitmap)
    {
        public BitmapSource Bitmap { get; } = bitmap;
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Extensions
{
    public static class BitmapSourceExtensions
    {
        public static ImageSource ToImageSource(this BitmapSource source) => new(source);
    }
}

namespace Telerik.Windows.Documents.Fixed.Model
{
    public class RadFixedPage
    {
        public Size Size { get; set; } = new(793, 1122);
        public List<ImageSource> Images { get; } = new();
    }

    public class PageCollection : List<RadFixedPage>
    {
        public RadFixedPage AddPage()
        {
            var page = new RadFixedPage();
            Add(page);
            return page;
        }
    }

    public class RadFixedDocument
    {
        public PageCollection Pages { get; } = new();
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Editing
{
    // Draws an image over the whole page.
    public class FixedContentEditor(RadFixedPage page)
    {
        /// <summary>
        /// The editor's position is ignored and nothing is drawn here; the image is only listed for
        /// the page and stretched over all of it on export. Telerik places the image at the
        /// editor's current position at the image's own size.
        /// </summary>
        public void DrawImage(ImageSource source) => page.Images.Add(source);
    }
}

namespace Telerik.Windows.Documents.Fixed.FormatProviders.Pdf
{
    // Writes PDF 1.4: each page (size in points = pixels at 96 DPI × 0.75) shows its images stretched over it as JPEG.
    public class PdfFormatProvider
    {
        public void Export(RadFixedDocument document, Stream output)
        {
            var objects = new List<byte[]>();
            var pageIds = new List<int>();
            int Reserve() { objects.Add(null); return objects.Count; }
            byte[] Text(string s) => Encoding.ASCII.GetBytes(s);
            var pagesId = Reserve();
            foreach (var page in document.Pages)
            {
                double w = page.Size.Width * 0.75, h = page.Size.Height * 0.75;
                var content = new StringBuilder();
                var xobjects = new StringBuilder();
                for (var i = 0; i < page.Images.Count; i++)
                {
                    var encoder = new JpegBitmapEncoder { QualityLevel = 90 };
                    // Three colour components, as /DeviceRGB says.
                    encoder.Frames.Add(BitmapFrame.Create(new FormatConvertedBitmap(page.Images[i].Bitmap, System.Windows.Media.PixelFormats.Rgb24, null, 0)));
                    using var jpeg = new MemoryStream();
                    encoder.Save(jpeg);
                    var bitmap = page.Images[i].Bitmap;
                    var imageId = Reserve();
                    objects[imageId - 1] = Stream($"/Type /XObject /Subtype /Image /Width {bitmap.PixelWidth} /Height {bitmap.PixelHeight} /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode", jpeg.ToArray());
                    xobjects.Append($"/Im{i} {imageId} 0 R ");
                    content.Append(FormattableString.Invariant($"q {w:0.##} 0 0 {h:0.##} 0 0 cm /Im{i} Do Q\n"));
                }
                var contentId = Reserve();
                objects[contentId - 1] = Stream("", Text(content.ToString()));
                var pageId = Reserve();
                objects[pageId - 1] = Text(FormattableString.Invariant(
                    $"<< /Type /Page /Parent {pagesId} 0 R /MediaBox [0 0 {w:0.##} {h:0.##}] /Resources << /XObject << {xobjects}>> >> /Contents {contentId} 0 R >>"));
                pageIds.Add(pageId);
            }
            objects[pagesId - 1] = Text($"<< /Type /Pages /Kids [{string.Join(" ", pageIds.Select(id => $"{id} 0 R"))}] /Count {pageIds.Count} >>");
            var catalogId = Reserve();
            objects[catalogId - 1] = Text($"<< /Type /Catalog /Pages {pagesId} 0 R >>");

            var pdf = new MemoryStream();
            void Write(byte[] bytes) => pdf.Write(bytes);
            Write(Text("%PDF-1.4\n"));
            var offsets = new List<long>();
            for (var i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Position);
                Write(Text($"{i + 1} 0 obj\n"));
                Write(objects[i]);
                Write(Text("\nendobj\n"));
            }
            var xref = pdf.Position;
            Write(Text($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n"));
            foreach (var offset in offsets)
                Write(Text($"{offset:D10} 00000 n \n"));
            Write(Text($"trailer\n<< /Size {objects.Count + 1} /Root {catalogId} 0 R >>\nstartxref\n{xref}\n%%EOF\n"));
            pdf.Position = 0;
            pdf.CopyTo(output);

            byte[] Stream(string dictionary, byte[] data) =>
                Text($"<< {dictionary} /Length {data.Length} >>\nstream\n").Concat(data).Concat(Text("\nendstream")).ToArray();
        }
    }
}
