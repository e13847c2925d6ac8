// Stand-in for Telerik UI for WPF: the syntax editor's text model, tagging and completion items.
using System.Collections.ObjectModel;
using System.Windows.Media;
using Telerik.Windows.SyntaxEditor.Core.Editor;
using Telerik.Windows.SyntaxEditor.Core.Language;
using Telerik.Windows.SyntaxEditor.Core.Text;

namespace Telerik.Windows.SyntaxEditor.Core.Text
{
    public class TextDocument
    {
        public TextDocument(string text) => CurrentSnapshot = new TextSnapshot(text);

        public TextSnapshot CurrentSnapshot { get; private set; }

        public event EventHandler<TextContentChangedEventArgs> TextContentChanged;

        // The editor hands over its whole text after each edit.
        internal void SetText(string text)
        {
            var before = CurrentSnapshot;
            CurrentSnapshot = new TextSnapshot(text);
            TextContentChanged?.Invoke(this, new TextContentChangedEventArgs(before, CurrentSnapshot));
        }
    }

    public class TextSnapshot
    {
        private readonly string _text;

        internal TextSnapshot(string text) => _text = text ?? string.Empty;

        public string GetText() => _text;
    }

    public readonly record struct Span(int Start, int Length);

    public class TextSnapshotSpan
    {
        public TextSnapshotSpan(TextSnapshot snapshot, Span span)
        {
            Snapshot = snapshot;
            Start = span.Start;
            Length = span.Length;
        }

        public TextSnapshot Snapshot { get; }
        public int Start { get; }
        public int Length { get; }

        public string GetText() => Snapshot.GetText().Substring(Start, Length);
    }

    public class NormalizedSnapshotSpanCollection : ReadOnlyCollection<TextSnapshotSpan>
    {
        public NormalizedSnapshotSpanCollection(IList<TextSnapshotSpan> spans) : base(spans) { }
    }
}

namespace Telerik.Windows.SyntaxEditor.Core.Editor
{
    public interface ITextDocumentEditor
    {
        TextDocument Document { get; }
    }
}

namespace Telerik.Windows.SyntaxEditor.Core.Language
{
    public class ClassificationType
    {
        public ClassificationType(string name) => Name = name;

        public string Name { get; }
    }
}

namespace Telerik.Windows.SyntaxEditor.Core.Tagging
{
    public class ClassificationTag
    {
        public ClassificationTag(ClassificationType classificationType) => ClassificationType = classificationType;

        public ClassificationType ClassificationType { get; }
    }

    public class TagSpan<T>
    {
        public TagSpan(TextSnapshotSpan snapshotSpan, T tag)
        {
            SnapshotSpan = snapshotSpan;
            Tag = tag;
        }

        public TextSnapshotSpan SnapshotSpan { get; }
        public T Tag { get; }
    }

    // Reads the editor's current document on each use, so a document set after the tagger still counts.
    public abstract class TaggerBase<T>
    {
        protected TaggerBase(ITextDocumentEditor editor) => Editor = editor;

        protected ITextDocumentEditor Editor { get; }
        protected TextDocument Document => Editor.Document;

        public abstract IEnumerable<TagSpan<T>> GetTags(NormalizedSnapshotSpanCollection spans);
    }
}

namespace Telerik.Windows.Controls.SyntaxEditor.UI.IntelliPrompt.Completion
{
    public record CompletionInfo(string Text, ImageSource Icon);

    public class CompletionInfoCollection : ObservableCollection<CompletionInfo> { }
}
