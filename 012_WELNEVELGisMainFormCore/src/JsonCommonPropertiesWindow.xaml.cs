/*
 * Shows the manager's displayed properties as JSON text in a syntax editor with coloring, bracket
 * folding and completion, re-checks the text on every edit to toggle a warning panel, and on OK
 * hands the edited text back to the manager. The editor is configured before its document is
 * assigned, and the change handler is attached only after the initial text is loaded, so loading
 * raises no validation and the panel keeps its XAML state until the first edit.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.SyntaxEditor;
using Telerik.Windows.Controls.SyntaxEditor.Taggers;
using Telerik.Windows.Controls.SyntaxEditor.UI;
using Telerik.Windows.Controls.SyntaxEditor.UI.IntelliPrompt;
using Telerik.Windows.Controls.SyntaxEditor.UI.IntelliPrompt.Completion;
using Telerik.Windows.SyntaxEditor.Core.Text;
using TelerikUtils.PredefinedDialogs;
using TelerikUtils.SyntaxEditorHelper;
using TelerikUtils.SyntaxEditorHelper.Tagger;
using WELNEVEL.GisCore.CommonProperties;

namespace WELNEVEL.GisMainFormCore;

/// <summary>
/// Interaction logic for JsonCommonPropertiesWindow.xaml
/// </summary>
public partial class JsonCommonPropertiesWindow
{
    private readonly ICommonPropertiesManager _propertiesManager;
    private readonly ICommonPropertiesSaver? _propertiesSaver;
    
    public JsonCommonPropertiesWindow(ICommonPropertiesManager manager, ICommonPropertiesSaver? propertiesSaver, string title)
    {
        InitializeComponent();
        Header = "Konfigurace v JSON " + title;
        _propertiesManager = manager;
        _propertiesSaver = propertiesSaver;
        InitializeJsonEditor(SyntaxEditor);
        // Whatever the manager serialises becomes the starting text; it is not validated here.
        var text = _propertiesManager.SaveDisplayedProperties();
        SyntaxEditor.Document = new TextDocument(text);
        SyntaxEditor.Document.TextContentChanged += DocumentOnTextContentChanged;
    }

    private void DocumentOnTextContentChanged(object? sender, Telerik.Windows.SyntaxEditor.Core.Text.TextContentChangedEventArgs e)
    {
        // The full current snapshot is read on every change, so each edit re-parses the whole
        // document.
        var isValidJson = IsValidJson(SyntaxEditor.Document.CurrentSnapshot.GetText());
        // The panel is visible only while the text is invalid.
        ValidJsonPanel.Visibility = isValidJson ? Visibility.Collapsed : Visibility.Visible;
    }

    private bool IsValidJson(string? json)
    {
        // Null and whitespace-only text also return false without parsing.
        if (string.IsNullOrWhiteSpace(json))
        {
            return false; // Empty string is not valid JSON
        }

        try
        {
            // JToken.Parse accepts any JSON value, so a bare 42 or true counts as valid, not only
            // an object; an unclosed {"a":1 throws JsonReaderException and returns false.
            var parsedJson = JToken.Parse(json); // This will throw an exception if JSON is invalid
            return true;
        }
        catch (JsonReaderException)
        {
            return false; // Invalid JSON
        }
    }
    
    private void InitializeJsonEditor(RadSyntaxEditor syntaxEditor)
    {
        var jsonTagger = new JsonTagger(syntaxEditor);
        syntaxEditor.TaggersRegistry.RegisterTagger(jsonTagger);
        // Each category the JSON tagger reports gets its own brush; AddLast appends these
        // definitions after any already present.
        syntaxEditor.TextFormatDefinitions.AddLast(JsonTypes.Key, new TextFormatDefinition(new SolidColorBrush(Colors.DarkSlateBlue)));
        syntaxEditor.TextFormatDefinitions.AddLast(JsonTypes.StringLiteral, new TextFormatDefinition(new SolidColorBrush(Colors.DarkRed)));
        syntaxEditor.TextFormatDefinitions.AddLast(JsonTypes.Number, new TextFormatDefinition(new SolidColorBrush(Colors.DarkGreen)));
        syntaxEditor.TextFormatDefinitions.AddLast(JsonTypes.TrueFalseNull, new TextFormatDefinition(new SolidColorBrush(Colors.DarkBlue)));

        var customFoldingTagger = new BracketFoldingTagger(syntaxEditor);
        syntaxEditor.TaggersRegistry.RegisterTagger(customFoldingTagger);
        // Completion items come from a shared base list, independent of the loaded properties.
        syntaxEditor.IntelliPrompts.CompletionListWindow.Presenter.CompletionListItems = JsonIntelliPromptProvider.GetCompletionItemsBase();
        syntaxEditor.CompleteCode();
    }
    
    private void SaveProperties()
    {
        // PreparePropertiesForSave is called before the new text is loaded into the manager, and
        // the text is passed as typed whatever the warning panel shows.
        _propertiesManager.PreparePropertiesForSave();
        _propertiesManager.LoadDisplayedProperties(SyntaxEditor.Document.CurrentSnapshot.GetText());
    }

    private void OkButton_OnClick(object sender, RoutedEventArgs e)
    {
        SaveProperties();
        // Close runs only after the save call returns, so an exception from the manager leaves the
        // window open.
        Close();
    }

    private void CancelButton_OnClick(object sender, RoutedEventArgs e)
    {
        // Edits are dropped: the manager never receives the editor text.
        Close();
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        // Opens the editor's find dialog with an empty search term.
        SyntaxEditor.OpenFindDialog(string.Empty);
    }
}
