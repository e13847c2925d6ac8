namespace WELNEVEL.Commons.Extensions.HtmlToXamlConverter;

internal enum HtmlTokenType
{
  OpeningTagStart,

  ClosingTagStart,           //  Character '/' is found at the first character after tag opening: '<'

  TagEnd,                    //  Character '>' is found

  EmptyTagEnd,               //  Character '/' is found before a tag closing character '>'

  EqualSign,                 //  Character '=' is found

  /// <summary>
  /// The tokenizer cannot tell tag names from attribute names; position decides.
  /// </summary>
  Name,                      //  Token that starts with a letter, after an opening character '<' - can be a tag name or attribute name

  /// <summary>
  /// Unquoted values starting with a digit, like 12, still land here.
  /// </summary>
  Atom,                      //  Value token that does not start with a letter, and directly follows the equals sign '=';
  //  since it does not start with a letter, it needs to be surrounded with quotes;

  Text,                      //  Any text between tags

  /// <summary>
  /// The comment delimiters themselves are not part of the token.
  /// </summary>
  Comment,                   //  Text between <!-- and -->

  EOF                        // End of file reached
}
