/*
 * Adds an attached HtmlText property that shows HTML as inline content in a TextBlock. Each change
 * converts the HTML to XAML asynchronously, parses it as a Section and copies the inlines of its
 * first Paragraph into the TextBlock. If conversion or parsing fails, the TextBlock stays empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace WELNEVEL.Commons.Extensions.HtmlTextBoxProperties;

public static class HtmlTextBoxProperties
{
  public static readonly DependencyProperty HtmlTextProperty = DependencyProperty.RegisterAttached("HtmlText", typeof(string), typeof(HtmlTextBoxProperties), new UIPropertyMetadata("", OnHtmlTextChanged));

  public static string? GetHtmlText(TextBlock wb) => wb.GetValue(HtmlTextProperty) as string;

  public static void SetHtmlText(TextBlock wb, string html) => wb.SetValue(HtmlTextProperty, html);

  private static async void OnHtmlTextChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
  {
    if (depObj is not TextBlock txtBox)
    {
      return;
    }

    if (e.NewValue is not string html)
    {
      return;
    }

    txtBox.Inlines.Clear();

    InlineCollection? xamlInlines;
    try
    {
      string xaml = await HtmlToXamlConverter.HtmlToXamlConverter.ConvertHtmlToXaml(html, false);
      var flowDoc = (Section)XamlReader.Parse(xaml);
      xamlInlines = ((Paragraph)flowDoc.Blocks.FirstBlock).Inlines;
    }
    catch
    {
      return;
    }

    // The inlines go into an array first because adding one to the TextBlock moves it out of the
    // parsed paragraph, which would change that collection during the loop.
    var inlines = new Inline[xamlInlines.Count];
    xamlInlines.CopyTo(inlines, 0);

    // Cleared again because another change may have filled the TextBlock while the conversion was
    // awaited.
    txtBox.Inlines.Clear();
    foreach (var inline in inlines)
    {
      txtBox.Inlines.Add(inline);
    }
  }
}
