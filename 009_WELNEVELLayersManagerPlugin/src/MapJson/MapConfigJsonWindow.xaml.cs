/*
 * Hosts three syntax editors for a map's configuration: the map JSON, the local-layer JSON and a
 * map state text. The constructor gives both JSON editors highlighting, bracket folding and a
 * completion list. MapJsonViewModel pushes its texts in through SetJson. After that, every edit in
 * either JSON editor revalidates both texts and writes the results into the view model's validity
 * flags, and those flags decide whether saving is enabled. The change handler uses the view model
 * that is resolved in OnImportsSatisfied.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using Esri.ArcGISRuntime.Mapping;
using Microsoft.Extensions.DependencyInjection;
using TelerikUtils.SyntaxEditorHelper;
using TelerikUtils.SyntaxEditorHelper.Tagger;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls.SyntaxEditor.Taggers;
using Telerik.Windows.Controls.SyntaxEditor.UI;
using Telerik.Windows.Controls.SyntaxEditor.UI.IntelliPrompt.Completion;
using Telerik.Windows.SyntaxEditor.Core.Tagging;
using Telerik.Windows.SyntaxEditor.Core.Text;
using WELNEVEL.GisCore.PluginInterfaces.Map;

namespace WELNEVEL.LayersManagerPlugin.MapJson;

public partial class MapConfigJsonWindow : UserControl, IPluginWindow, IPartImportsSatisfiedNotification
{
    private readonly IServiceProvider _serviceProvider;
    private MapJsonViewModel _mapJsonViewModel;

    public MapConfigJsonWindow(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
        InitializeComponent();
        // The control's Name is set to the runtime type's name.
        Name = GetType().Name;
        InitializeJsonEditor(MapConfigEditor);
        InitializeJsonEditor(LocalMapConfigEditor);
    }

    /// <summary>
    /// Sets up one editor: a JSON tagger that classifies tokens, one colour for each of the four
    /// token kinds it reports, bracket folding, and the items shown in the IntelliPrompt completion
    /// list.
    /// </summary>
    private void InitializeJsonEditor(Telerik.Windows.Controls.RadSyntaxEditor syntaxEditor)
    {
        JsonTagger tagger = new(syntaxEditor);
        syntaxEditor.TaggersRegistry.RegisterTagger(tagger);

        syntaxEditor.TextFormatDefinitions.AddLast(JsonTypes.Key, new TextFormatDefinition(new SolidColorBrush(Colors.DarkSlateBlue)));
        syntaxEditor.TextFormatDefinitions.AddLast(JsonTypes.StringLiteral, new TextFormatDefinition(new SolidColorBrush(Colors.DarkRed)));
        syntaxEditor.TextFormatDefinitions.AddLast(JsonTypes.Number, new TextFormatDefinition(new SolidColorBrush(Colors.DarkGreen)));
        syntaxEditor.TextFormatDefinitions.AddLast(JsonTypes.TrueFalseNull, new TextFormatDefinition(new SolidColorBrush(Colors.DarkBlue)));

        BracketFoldingTagger foldingTagger = new BracketFoldingTagger(syntaxEditor);
        syntaxEditor.TaggersRegistry.RegisterTagger(foldingTagger);

        syntaxEditor.IntelliPrompts.CompletionListWindow.Presenter.CompletionListItems = JsonIntelliPromptProvider.GetCompletionItems();
        syntaxEditor.CompleteCode();
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public string GetJson()
    {
        // Returns only the main map configuration text; the local configuration text is read from
        // LocalMapConfigEditor directly.
        return MapConfigEditor.Document.CurrentSnapshot.GetText();
    }
    
    public bool IsMap => false;

    public string Title => "Konfigurace mapy v JSONu";

    public string Description => "Konfigurace mapy v JSONu";

    /// <summary>
    /// Each access loads a new ResourceDictionary and looks up the template by its key.
    /// </summary>
    public System.Windows.DataTemplate HeaderDataTemplate => new ResourceDictionary {Source = new Uri("WELNEVEL.LayersManagerPlugin;component/Graphic/ResourceDictionary.xaml", UriKind.Relative)}["MapConfigJsonWindowHeaderDataTemplate"] as System.Windows.DataTemplate;

    public void OnImportsSatisfied()
    {
        _mapJsonViewModel = _serviceProvider.GetService<MapJsonViewModel>();
    }

    public void SetJson(string jsonConfig, string jsonLocalConfig, string mapStateText)
    {
        // The handler is detached from the old document before it is replaced, so a discarded
        // document no longer calls back into this window.
        if (MapConfigEditor.Document != null)
        {
            MapConfigEditor.Document.TextContentChanged -= TextDocumentOnTextContentChanged;
        }
        MapConfigEditor.Document = new TextDocument(jsonConfig);
        MapConfigEditor.Document.TextContentChanged += TextDocumentOnTextContentChanged;
        if (LocalMapConfigEditor.Document != null)
        {
            LocalMapConfigEditor.Document.TextContentChanged -= TextDocumentOnTextContentChanged;
        }
        LocalMapConfigEditor.Document = new TextDocument(jsonLocalConfig);
        LocalMapConfigEditor.Document.TextContentChanged += TextDocumentOnTextContentChanged;
        // The state editor gets no change handler, so its text never affects validity.
        MapStateEditor.Document = new TextDocument(mapStateText);
    }

    private void TextDocumentOnTextContentChanged(object sender, TextContentChangedEventArgs e)
    {
        // Both texts are revalidated whichever editor changed, so each flag matches its editor's
        // text after any edit.
        var text = MapConfigEditor.Document.CurrentSnapshot.GetText();
        _mapJsonViewModel.IsValidJsonConfig = _mapJsonViewModel.ValidateJson(text);
        var text2 = LocalMapConfigEditor.Document.CurrentSnapshot.GetText();
        _mapJsonViewModel.IsValidLocalJsonConfig = _mapJsonViewModel.ValidateJson(text2);
    }

    private void ButtonBase_OnClick(object sender, System.Windows.RoutedEventArgs e)
    {
        // This opens the find dialog of the selected JSON tab with an empty search text; when
        // neither JSON tab is selected, nothing opens.
        if (MapConfigTab.IsSelected)
        {
            MapConfigEditor.OpenFindDialog(string.Empty);
        }
        if (LocalMapConfigTab.IsSelected)
        {
            LocalMapConfigEditor.OpenFindDialog(string.Empty);
        }
    }
}
