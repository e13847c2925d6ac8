/*
 * Hosts a WebView2 rich-text editor for an element's HTML and writes the result back with its
 * colours rewritten. On load, InitializeAsync waits for the WebView2 core, then shows a generated
 * page that puts the element text inside a Quill editor. Save_Click reads the page's getHtml
 * result and decodes it from JSON. It converts rgb() colours into hex-styled spans with
 * NormalizeHtmlForEsri, stores the result in SelectedElement.Text and closes. The view model comes
 * from DataContext, which must be set before the window loads.
 */
using HtmlAgilityPack;
using Microsoft.Web.WebView2.Core;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Threading.Tasks;
using System.Text.Json;

namespace WELNEVEL.InfoLayerPlugin.Windows
{
    public partial class WebViewHtmlTextEditor
    {
        #region Constructors

        public WebViewHtmlTextEditor()
        {
            InitializeComponent();
            Name = GetType().Name;
            // Waiting for Loaded means the DataContext, set before ShowDialog, is already
            // available when the content is built.
            Loaded += async (s, e) => await InitializeAsync();
        }

        #endregion

        #region Notification properties

        private WebViewHtmlTextEditorViewModel ViewModel => DataContext as WebViewHtmlTextEditorViewModel;

        #endregion

        #region Methods

        public void OnImportsSatisfied()
        {
        }

        private async Task InitializeAsync()
        {
            await Editor.EnsureCoreWebView2Async();

            // Without a view model or element the editor stays blank, and Save then writes
            // nothing.
            if (ViewModel == null || ViewModel.SelectedElement == null)
                return;

            var htmlEditorContent = GetHtmlEnhancedTextEditor(ViewModel.SelectedElement.Text);
            Editor.NavigateToString(htmlEditorContent);
        }

        private async void Save_Click(object sender, RoutedEventArgs e)
        {
            if (Editor?.CoreWebView2 != null)
            {
                if (ViewModel?.SelectedElement != null)
                {
                    // ExecuteScriptAsync returns the script result serialized as JSON, so the HTML
                    // arrives as a quoted, escaped string and must be deserialized before use.
                    var result = await Editor.ExecuteScriptAsync("getHtml();");

                    var rawHtml = JsonSerializer.Deserialize<string>(result);

                    var normalized = NormalizeHtmlForEsri(rawHtml);

                    ViewModel.SelectedElement.Text = normalized;

                    Close();
                }
            }
        }

        /// <summary>
        /// The element HTML is inserted as-is as the editor's initial content, and doubled braces
        /// are literal braces in the interpolated string. The page loads Quill from a CDN and
        /// replaces the link sanitizer with one that returns URLs unchanged. It keeps focus in the
        /// editor when toolbar controls are pressed and defines getHtml and setHtml.
        /// </summary>
        private string GetHtmlEnhancedTextEditor(string htmlToEdit)
        {
            return
                $@"
<html>
<head>
  <meta charset='UTF-8'>
  <link href='https://cdn.quilljs.com/1.3.6/quill.snow.css' rel='stylesheet'>
  <style>
    body {{ font-family: Arial; margin: 0; padding: 0; }}
    #editor-container {{ height: 100%; }}
  </style>
</head>
<body>
  <div id='toolbar'>
    <button class='ql-bold'></button>
    <button class='ql-italic'></button>
    <button class='ql-underline'></button>
    <button class='ql-list' value='ordered'></button>
    <button class='ql-list' value='bullet'></button>
    <button class='ql-link'></button>
    <select class='ql-color'></select>
  </div>
  <div id='editor-container'>{htmlToEdit}</div>

  <script src='https://cdn.quilljs.com/1.3.6/quill.min.js'></script>
  <script>
    // Allow any kind of link
    var Link = Quill.import('formats/link');
    Link.sanitize = function(url) {{
      return url; // no validation at all
    }};
    Quill.register(Link, true);

    var quill = new Quill('#editor-container', {{
      modules: {{ toolbar: '#toolbar' }},
      theme: 'snow'
    }});

    // Prevent toolbar buttons/selects from stealing focus
    document.getElementById('toolbar').addEventListener('mousedown', function(e) {{
      e.preventDefault();
    }});

    function getHtml() {{
      return quill.root.innerHTML;
    }}
    function setHtml(content) {{
      quill.root.innerHTML = content;
    }}
  </script>
</body>
</html>";
        }

        /// <summary>
        /// For each element with a style attribute, rgb() text and background colours become hex
        /// values on a wrapping span. The element's whole style attribute is then removed,
        /// including any other declarations. Example: style "color: rgb(230, 0, 0)" yields a span
        /// styled "color:#E60000;" around the now unstyled element.
        /// </summary>
        private string NormalizeHtmlForEsri(string html)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);

            // ToArray takes a snapshot first because the loop re-parents nodes, which would
            // otherwise change the sequence being enumerated.
            foreach (var node in doc.DocumentNode.Descendants().Where(n => n.NodeType == HtmlNodeType.Element && n.Attributes["style"] != null).ToArray())
            {
                var style = node.Attributes["style"].Value;
                string esriStyle = "";

                // The lookbehind stops "background-color" from matching here because the '-'
                // before "color" is excluded. Only the integer rgb() form matches, not rgba or
                // hex.
                var match = Regex.Match(style, @"(?<![\w-])color:\s*rgb\((\d+),\s*(\d+),\s*(\d+)\)");
                if (match.Success)
                {
                    var r = int.Parse(match.Groups[1].Value);
                    var g = int.Parse(match.Groups[2].Value);
                    var b = int.Parse(match.Groups[3].Value);
                    // X2 gives two uppercase hex digits per channel, so 5 becomes 05.
                    var hex = $"#{r:X2}{g:X2}{b:X2}";
                    esriStyle += $"color:{hex};";
                }

                var bgMatch = Regex.Match(style, @"background-color:\s*rgb\((\d+),\s*(\d+),\s*(\d+)\)");
                if (bgMatch.Success)
                {
                    var r = int.Parse(bgMatch.Groups[1].Value);
                    var g = int.Parse(bgMatch.Groups[2].Value);
                    var b = int.Parse(bgMatch.Groups[3].Value);
                    var hex = $"#{r:X2}{g:X2}{b:X2}";
                    esriStyle += $"background-color:{hex};"; // Esri používá CSS
                }

                if (!string.IsNullOrEmpty(esriStyle))
                {
                    // odstraníme style
                    node.Attributes.Remove("style");

                    // obalíme do <span style="...">
                    // Skip wrapping if parent already has same style
                    if (node.ParentNode.Name != "span" || node.ParentNode.Attributes["style"]?.Value != esriStyle)
                    {
                        HtmlNode wrapper = HtmlNode.CreateNode($"<span style='{esriStyle}'></span>");
                        // The wrapper takes the node's place among its siblings, then the node
                        // moves inside it, so document order is kept.
                        node.ParentNode.ReplaceChild(wrapper, node);
                        wrapper.AppendChild(node);
                    }
                }
            }

            return doc.DocumentNode.InnerHtml;
        }

        #endregion
    }
}
