// Stand-in for Telerik UI for WPF: the syntax editor on a text box. Its Document follows the text; taggers, format definitions and completion items are kept (nothing is coloured, folded or completed); the find dialog selects the next match.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls.SyntaxEditor;
using Telerik.Windows.Controls.SyntaxEditor.UI;
using Telerik.Windows.Controls.SyntaxEditor.UI.IntelliPrompt;
using Telerik.Windows.Controls.SyntaxEditor.UI.IntelliPrompt.Completion;
using Telerik.Windows.SyntaxEditor.Core.Editor;
using Telerik.Windows.SyntaxEditor.Core.Language;
using Telerik.Windows.SyntaxEditor.Core.Text;

namespace Telerik.Windows.SyntaxEditor.Core.Text
{
    public class TextContentChangedEventArgs : EventArgs
    {
        public TextContentChangedEventArgs(TextSnapshot before, TextSnapshot after)
        {
            Before = before;
            After = after;
        }

        public TextSnapshot Before { get; }
        public TextSnapshot After { get; }
    }
}

namespace Telerik.Windows.Controls.SyntaxEditor
{
    public class TaggersRegistry
    {
        private readonly List<object> _taggers = new();

        public void RegisterTagger(object tagger) => _taggers.Add(tagger);
    }
}

namespace Telerik.Windows.Controls.SyntaxEditor.Taggers
{
    public class BracketFoldingTagger
    {
        public BracketFoldingTagger(RadSyntaxEditor editor) => Editor = editor;

        public RadSyntaxEditor Editor { get; }
    }
}

namespace Telerik.Windows.Controls.SyntaxEditor.UI
{
    public class TextFormatDefinition
    {
        public TextFormatDefinition(Brush foreground) => Foreground = foreground;

        public Brush Foreground { get; }
    }

    public class TextFormatDefinitionCollection
    {
        private readonly List<KeyValuePair<ClassificationType, TextFormatDefinition>> _definitions = new();

        public void AddLast(ClassificationType classificationType, TextFormatDefinition definition) =>
            _definitions.Add(new(classificationType, definition));
    }
}

namespace Telerik.Windows.Controls.SyntaxEditor.UI.IntelliPrompt
{
    public class IntelliPromptsManager
    {
        public CompletionListWindow CompletionListWindow { get; } = new();
    }

    public class CompletionListWindow
    {
        public CompletionListPresenter Presenter { get; } = new();
    }
}

namespace Telerik.Windows.Controls.SyntaxEditor.UI.IntelliPrompt.Completion
{
    public class CompletionListPresenter
    {
        public CompletionInfoCollection CompletionListItems { get; set; }
    }
}

namespace Telerik.Windows.Controls
{
    public class RadSyntaxEditor : TextBox, ITextDocumentEditor
    {
        private TextDocument _document;
        private bool _loadingDocument;

        public RadSyntaxEditor()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            IsInactiveSelectionHighlightEnabled = true;
            FontFamily = new FontFamily("Consolas");
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            Document = new TextDocument(string.Empty);
        }

        public TextDocument Document
        {
            get => _document;
            set
            {
                _document = value;
                _loadingDocument = true;
                Text = value?.CurrentSnapshot.GetText() ?? string.Empty;
                _loadingDocument = false;
            }
        }

        public TaggersRegistry TaggersRegistry { get; } = new();
        public TextFormatDefinitionCollection TextFormatDefinitions { get; } = new();
        public IntelliPromptsManager IntelliPrompts { get; } = new();

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (!_loadingDocument)
                _document?.SetText(Text);
        }

        // The completion list is not shown; its items stay on IntelliPrompts.
        public void CompleteCode() { }

        // A small window asks for the text; each "Najít" selects its next occurrence, from the start again after the last one.
        public void OpenFindDialog(string searchText)
        {
            var input = new TextBox { Text = searchText, MinWidth = 200, Margin = new Thickness(4) };
            var find = new Button { Content = "Najít", IsDefault = true, Margin = new Thickness(4) };
            find.Click += (s, e) => FindNext(input.Text);
            new Window
            {
                Title = "Hledat",
                Owner = Window.GetWindow(this),
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                Content = new StackPanel { Orientation = Orientation.Horizontal, Children = { input, find } }
            }.Show();
        }

        private void FindNext(string searchText)
        {
            if (string.IsNullOrEmpty(searchText))
                return;
            var index = Text.IndexOf(searchText, SelectionStart + SelectionLength, StringComparison.CurrentCultureIgnoreCase);
            if (index < 0)
                index = Text.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase);
            if (index < 0)
                return;
            Select(index, searchText.Length);
            ScrollToLine(GetLineIndexFromCharacterIndex(index));
        }
    }
}
