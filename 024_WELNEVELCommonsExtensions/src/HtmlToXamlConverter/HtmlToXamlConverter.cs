/*
 * Parses HTML with HtmlAgilityPack on a thread-pool task and writes XAML through an XmlWriter.
 * ConvertHtmlToXaml opens the root and one Paragraph, and WriteInline walks the nodes recursively,
 * mapping each tag to an inline element. Unknown tags become Span so their children still appear.
 * Script, style and head are dropped together with all their content, and comments are skipped.
 */
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using HtmlAgilityPack;

namespace WELNEVEL.Commons.Extensions.HtmlToXamlConverter;

/// <summary>
/// Turns HTML into flow-document XAML: one Paragraph of inlines (bold, italic, underline, links, line breaks),
/// inside a Section, or a FlowDocument when asked. Block elements end with a line break.
/// </summary>
public static class HtmlToXamlConverter
{
    private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

    public static Task<string> ConvertHtmlToXaml(string htmlString, bool asFlowDocument)
    {
        return Task.Run(() =>
        {
            var html = new HtmlDocument();
            // Null input loads as empty, which gives an empty Paragraph instead of an exception.
            html.LoadHtml(htmlString ?? string.Empty);
            var xaml = new StringBuilder();
            using (var writer = XmlWriter.Create(xaml, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement(asFlowDocument ? "FlowDocument" : "Section", XamlNamespace);
                writer.WriteStartElement("Paragraph", XamlNamespace);
                foreach (var node in html.DocumentNode.ChildNodes) WriteInline(writer, node);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            return xaml.ToString();
        });
    }

    private static void WriteInline(XmlWriter writer, HtmlNode node)
    {
        if (node.NodeType == HtmlNodeType.Text)
        {
            // DeEntitize turns entities such as &amp; into characters, and the XmlWriter escapes
            // them again as XML requires.
            string text = HtmlEntity.DeEntitize(node.InnerText);
            if (!string.IsNullOrEmpty(text)) writer.WriteElementString("Run", XamlNamespace, text);
            return;
        }
        if (node.NodeType != HtmlNodeType.Element) return;

        string name = node.Name.ToLowerInvariant();
        if (name is "script" or "style" or "head") return;
        if (name == "br")
        {
            writer.WriteElementString("LineBreak", XamlNamespace, null);
            return;
        }

        string element = name switch
        {
            "b" or "strong" => "Bold",
            "i" or "em" => "Italic",
            "u" => "Underline",
            "a" => "Hyperlink",
            _ => "Span"
        };
        writer.WriteStartElement(element, XamlNamespace);
        string href = node.GetAttributeValue("href", null);
        // Only an absolute, well-formed href becomes NavigateUri. A relative or missing link still
        // produces a Hyperlink, just one without a target.
        if (element == "Hyperlink" && Uri.IsWellFormedUriString(href, UriKind.Absolute)) writer.WriteAttributeString("NavigateUri", href);
        foreach (var child in node.ChildNodes) WriteInline(writer, child);
        writer.WriteEndElement();

        // For example, <p>a</p><p>b</p> gives Span(Run a), LineBreak, Span(Run b), LineBreak.
        if (name is "p" or "div" or "li" or "tr" or "h1" or "h2" or "h3" or "h4" or "h5" or "h6")
            writer.WriteElementString("LineBreak", XamlNamespace, null);
    }
}
