/*
 * Classifies JSON text for syntax highlighting. For each requested span, GetTags runs one combined
 * regex from PrepareRegexString and yields a ClassificationTag span for each named group that
 * matched. CreateTagSpan and GetJsonClassificationType turn a group name into one of the four
 * shared JsonTypes instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Telerik.Windows.SyntaxEditor.Core.Editor;
using Telerik.Windows.SyntaxEditor.Core.Language;
using Telerik.Windows.SyntaxEditor.Core.Tagging;
using Telerik.Windows.SyntaxEditor.Core.Text;

namespace TelerikUtils.SyntaxEditorHelper.Tagger
{
 public class JsonTagger : TaggerBase<ClassificationTag>
 {
 public JsonTagger(ITextDocumentEditor editor)
 : base(editor)
 {
 }

 /// <summary>
 /// The group names here must match the named groups built in PrepareRegexString. Because the
 /// pattern is one alternation, usually only one group succeeds per match, so each match usually
 /// yields one tag.
 /// </summary>
 public override IEnumerable<TagSpan<ClassificationTag>> GetTags(NormalizedSnapshotSpanCollection spans)
 {
 string[] regexGroups =
 { "key", "stringLiteral", "number", "TFN" };
 foreach (TextSnapshotSpan span in spans)
 {
 string text = span.GetText();
 // The regex is rebuilt for every span. ExplicitCapture keeps only the named groups as captures,
 // so the unnamed parentheses in the sub-patterns are not counted as groups.
 Regex reg = new Regex(
 PrepareRegexString(),
RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);
 MatchCollection matches = reg.Matches(text);

 foreach (Match match in matches)
 {
 foreach (string groupName in regexGroups)
 {
 if (match.Groups[groupName].Success)
 {
 // match.Index is relative to the span's text, so adding span.Start gives the document offset. The
 // length is the whole match, including any whitespace the outer \s* took in, so a tag can cover
 // blanks around a token.
 int start = span.Start + match.Index;
 TagSpan<ClassificationTag> tagSpan = CreateTagSpan(this.Document.CurrentSnapshot, start, match.Length, groupName);
 yield return tagSpan;
 }
 }
 }
 }
 }

 private static string PrepareRegexString()
 {
 // A key is a quoted run ending just before a colon. The lookahead checks for the colon but does
 // not include it in the match. The closing quote is optional, so an unfinished key can still be
 // tagged.
 string keyRegex = "(?<key>\\s*\"([^\\\"\\n]|\\.)*\"?\\s*)(?=:)";
 // The lookbehind requires a colon directly before any whitespace, so only strings that are values
 // after a colon fall into this group.
 string stringLiteralRegex = "(?<stringLiteral>(?<=:)\\s*\"([^\\\"\\n]|\\.)*\"?\\s*)";
 // For example, "-12.5" matches as one number: the minus sign, then 12, then the fraction .5.
 string numberRegex = "(?<number>(-?)(0|([1-9][0-9]*))(\\.[0-9]+)?)";
 string literalRegex = "(?<TFN>(true|false|null))";
 // Alternation tries these sub-patterns left to right at each position. Numbers and literals are
 // tried before the string patterns. With IgnoreCase, "TRUE" also matches the TFN group.
 var regexes = new string[] { numberRegex, literalRegex, stringLiteralRegex, keyRegex };

 StringBuilder sb = new StringBuilder();
 sb.Append("\\s*");
 // Appends every sub-pattern except the last with a trailing "|". The last one is appended without
 // it, so the pattern never ends in an empty branch.
 for (int i = 0; i < regexes.Count() - 1; i++)
 {
 sb.AppendFormat("{0}|", regexes[i]);
 }

 sb.AppendFormat("{0}", regexes[regexes.Count() - 1]);
 sb.Append("\\s*");

 return sb.ToString();
 }

 private static TagSpan<ClassificationTag> CreateTagSpan(TextSnapshot snapshot, int start, int len, string groupName)
 {
 var snapshotSpan = new TextSnapshotSpan(snapshot, new Span(start, len));
 var tag = new ClassificationTag(GetJsonClassificationType(groupName));
 var tagSpan = new TagSpan<ClassificationTag>(snapshotSpan, tag);
 return tagSpan;
 }

 private static ClassificationType GetJsonClassificationType(string typestring)
 {
 if (typestring == "key")
 {
 return JsonTypes.Key;
 }
 else if (typestring == "stringLiteral")
 {
 return JsonTypes.StringLiteral;
 }
 else if (typestring == "number")
 {
 return JsonTypes.Number;
 }
 else if (typestring == "TFN")
 {
 return JsonTypes.TrueFalseNull;
 }

 // Returns null for any name other than the four known groups.
 return null;
 }
 }

 /// <summary>
 /// The four classification types are created once in the static constructor. Every tag therefore
 /// shares the same instances, and formatting tied to them applies to all tags of that kind.
 /// </summary>
 public static class JsonTypes
 {
 static JsonTypes()
 {
 Key = new ClassificationType("Key");
 Number = new ClassificationType("Number");
 TrueFalseNull = new ClassificationType("TrueFalseNull");
 StringLiteral = new ClassificationType("StringLiteral");
 }

 public static ClassificationType Key { get; private set; }

 public static ClassificationType Number { get; private set; }

 public static ClassificationType TrueFalseNull { get; private set; }

 public static ClassificationType StringLiteral { get; private set; }
 }
}
