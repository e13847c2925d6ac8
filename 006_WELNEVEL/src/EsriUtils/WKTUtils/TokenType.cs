/*
 * Kinds of token in WKT text, including whitespace, line ends and end of input.
 */
namespace WELNEVEL.EsriUtils.WKTUtils;

#region TokenType enum

internal enum TokenType {
    Word,
    Number,
    Eol,
    Eof,
    Whitespace,
    Symbol
}

#endregion
