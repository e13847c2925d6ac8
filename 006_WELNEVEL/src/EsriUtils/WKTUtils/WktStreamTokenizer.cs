using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace WELNEVEL.EsriUtils.WKTUtils
{
    /// <summary>
    /// Splits well-known text into tokens: words (letters, digits, '_'), numbers, single-character
    /// symbols such as '(' ')' ',', runs of whitespace, line ends and the end of the text.
    /// </summary>
    internal class WktStreamTokenizer
    {
        private readonly TextReader _reader;
        private bool _pushedBack;

        public WktStreamTokenizer(TextReader reader)
        {
            _reader = reader ?? throw new ArgumentNullException(nameof(reader));
            LineNumber = 1;
        }

        public TokenType TokenType { get; private set; }

        /// <summary>Text of the current token; "end of text" at the end.</summary>
        public string TokenValue { get; private set; }

        /// <summary>Line (from 1) and column (from 1) where the current token starts.</summary>
        public int LineNumber { get; private set; }

        public int Column { get; private set; }

        private int _nextColumn = 1;

        /// <summary>Makes the next call of NextToken return the current token again.</summary>
        public void PushBack()
        {
            _pushedBack = true;
        }

        /// <summary>
        /// Reads the next token. With ignoreWhitespace, whitespace and line ends are skipped.
        /// </summary>
        public TokenType NextToken(bool ignoreWhitespace = true)
        {
            if (_pushedBack)
            {
                _pushedBack = false;
                return TokenType;
            }

            do
            {
                ReadToken();
            } while (ignoreWhitespace && (TokenType == TokenType.Whitespace || TokenType == TokenType.Eol));

            return TokenType;
        }

        /// <summary>The current Number token as a double; invariant culture.</summary>
        public bool TryGetNumber(out double value)
        {
            value = 0;
            return TokenType == TokenType.Number &&
                   double.TryParse(TokenValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private void ReadToken()
        {
            Column = _nextColumn;
            var c = _reader.Read();
            if (c == -1)
            {
                TokenType = TokenType.Eof;
                TokenValue = "end of text";
                return;
            }

            var ch = (char)c;
            _nextColumn++;
            var text = new StringBuilder().Append(ch);

            if (ch == '\n' || ch == '\r')
            {
                // "\r\n" is one line end.
                if (ch == '\r' && _reader.Peek() == '\n')
                    text.Append((char)_reader.Read());
                TokenType = TokenType.Eol;
                LineNumber++;
                _nextColumn = 1;
            }
            else if (ch == ' ' || ch == '\t')
            {
                TokenType = TokenType.Whitespace;
                ReadWhile(text, x => x == ' ' || x == '\t');
            }
            else if (char.IsLetter(ch) || ch == '_')
            {
                TokenType = TokenType.Word;
                ReadWhile(text, x => char.IsLetterOrDigit(x) || x == '_');
            }
            else if (char.IsDigit(ch) || ch == '-' || ch == '+' || ch == '.')
            {
                TokenType = TokenType.Number;
                // A sign is part of the number only at its start or right after an exponent mark.
                ReadWhile(text, x => char.IsDigit(x) || x == '.' || x == 'e' || x == 'E' ||
                                     ((x == '-' || x == '+') && (text[^1] == 'e' || text[^1] == 'E')));
            }
            else
            {
                TokenType = TokenType.Symbol;
            }

            TokenValue = text.ToString();
        }

        private void ReadWhile(StringBuilder text, Func<char, bool> accept)
        {
            while (_reader.Peek() != -1 && accept((char)_reader.Peek()))
            {
                text.Append((char)_reader.Read());
                _nextColumn++;
            }
        }
    }
}
