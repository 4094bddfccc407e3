/*
 * A recursive-descent JSON parser over a string held in memory. NextToken scans one token at the
 * current position and stores it in _current. ParseValue turns that token into an element,
 * descending into ParseObject or ParseArray for brackets, and those pull further tokens
 * themselves. The position is never reset, so a second Parse on the same reader finds only the end
 * and throws. A member name travels down as the key of the element it names, while array items and
 * the root get a null key.
 */
using System;
using System.Globalization;
using System.Text;

namespace VideoOS.Platform.JsonHandling
{
    /// <summary>
    /// Reads JSON text into elements: objects become <see cref="ElementList"/>, arrays
    /// <see cref="ArrayElement"/>, and values the leaf elements. Errors throw <see cref="TokenException"/>.
    /// </summary>
    public class JsonReader
    {
        private readonly string _text;
        /// <summary>
        /// Index of the next unread character; it only moves forward. Error messages report it, so
        /// the position given lies just past the offending token.
        /// </summary>
        private int _position;
        /// <summary>
        /// The token last returned by NextToken, or null at the end of the text. ParseValue reads
        /// it instead of advancing.
        /// </summary>
        private Token _current;

        public JsonReader(string text)
        {
            _text = text ?? throw new ArgumentNullException(nameof(text));
        }

        /// <summary>Reads a JSON object.</summary>
        public ElementList Parse()
        {
            IElement element = ParseDocument();
            if (element is ElementList elementList)
                return elementList;
            throw new TokenException("JSON text is not an object");
        }

        /// <summary>Reads any JSON value: object, array or leaf.</summary>
        internal IElement ParseDocument()
        {
            // Primes _current with the first token, since ParseValue expects its caller to have
            // advanced already. After ParseValue, _current is the value's last token, so one more
            // NextToken must find the end; "{} 1" fails here with "Unexpected text".
            NextToken();
            IElement element = ParseValue(null);
            if (NextToken() != null)
                throw new TokenException(string.Format(CultureInfo.InvariantCulture, "Unexpected text at position {0}", _position));
            return element;
        }

        private IElement ParseValue(string key)
        {
            // Empty or whitespace-only text arrives here as a null token. A colon, comma or
            // closing bracket found where a value belongs falls to the default case.
            Token token = _current;
            if (token == null)
                throw new TokenException("Unexpected end of JSON text");
            switch (token.TokenType)
            {
                case TokenType.ElementStart:
                    return ParseObject(key);
                case TokenType.ArrayStart:
                    return ParseArray(key);
                case TokenType.String:
                    return new StringElement(key, token.Text);
                case TokenType.Int:
                    return new IntElement(key, token.Text);
                case TokenType.Double:
                    return new DoubleElement(key, token.Text);
                case TokenType.Boolean:
                    return new BooleanElement(key, token.BoolValue);
                case TokenType.Null:
                    return new NullElement(key);
                default:
                    throw new TokenException(string.Format(CultureInfo.InvariantCulture, "Unexpected '{0}' at position {1}", token.Text, _position));
            }
        }

        private ElementList ParseObject(string key)
        {
            ElementList elementList = new ElementList(key);
            // "{}" returns at once. Otherwise each pass reads a name, a colon and a value, then
            // either the closing brace or a comma. A trailing comma, as in {"a":1,}, fails the
            // member-name check. Duplicate names are all kept, in text order.
            Token token = NextToken();
            if (token != null && token.TokenType == TokenType.ElementEnd)
                return elementList;
            while (true)
            {
                if (token == null || token.TokenType != TokenType.String)
                    throw new TokenException(string.Format(CultureInfo.InvariantCulture, "Member name expected at position {0}", _position));
                string memberKey = token.Text;
                Expect(NextToken(), TokenType.Colon);
                // Advances onto the value's first token, as ParseValue requires.
                NextToken();
                elementList.Elements.Add(ParseValue(memberKey));
                token = NextToken();
                if (token != null && token.TokenType == TokenType.ElementEnd)
                    return elementList;
                Expect(token, TokenType.Comma);
                token = NextToken();
            }
        }

        private ArrayElement ParseArray(string key)
        {
            ArrayElement arrayElement = new ArrayElement(key);
            // Same shape as ParseObject without names. A trailing comma, as in [1,], fails in
            // ParseValue because ']' is not a value.
            Token token = NextToken();
            if (token != null && token.TokenType == TokenType.ArrayEnd)
                return arrayElement;
            while (true)
            {
                arrayElement.Elements.Add(ParseValue(null));
                token = NextToken();
                if (token != null && token.TokenType == TokenType.ArrayEnd)
                    return arrayElement;
                Expect(token, TokenType.Comma);
                NextToken();
            }
        }

        private void Expect(Token token, TokenType tokenType)
        {
            if (token == null || token.TokenType != tokenType)
                throw new TokenException(string.Format(CultureInfo.InvariantCulture, "{0} expected at position {1}", tokenType, _position));
        }

        private Token NextToken()
        {
            // char.IsWhiteSpace accepts any Unicode whitespace between tokens, not just space,
            // tab, CR and LF.
            while (_position < _text.Length && char.IsWhiteSpace(_text[_position]))
                _position++;
            if (_position >= _text.Length)
                return _current = null;

            char c = _text[_position];
            switch (c)
            {
                case '{': _position++; return _current = new Token { TokenType = TokenType.ElementStart, Text = "{" };
                case '}': _position++; return _current = new Token { TokenType = TokenType.ElementEnd, Text = "}" };
                case '[': _position++; return _current = new Token { TokenType = TokenType.ArrayStart, Text = "[" };
                case ']': _position++; return _current = new Token { TokenType = TokenType.ArrayEnd, Text = "]" };
                case ':': _position++; return _current = new Token { TokenType = TokenType.Colon, Text = ":" };
                case ',': _position++; return _current = new Token { TokenType = TokenType.Comma, Text = "," };
                // ReadString consumes the opening quote itself, so the position is not moved here.
                case '"': return _current = ReadString();
            }
            if (c == '-' || char.IsDigit(c))
                return _current = ReadNumber();
            // Keywords are matched case-sensitively by ordinal comparison, and ReadWord moves past
            // the word only on a match.
            if (ReadWord("true"))
                return _current = new Token { TokenType = TokenType.Boolean, Text = "true", BoolValue = true };
            if (ReadWord("false"))
                return _current = new Token { TokenType = TokenType.Boolean, Text = "false", BoolValue = false };
            if (ReadWord("null"))
                return _current = new Token { TokenType = TokenType.Null, Text = "null" };
            throw new TokenException(string.Format(CultureInfo.InvariantCulture, "Unexpected character '{0}' at position {1}", c, _position));
        }

        private bool ReadWord(string word)
        {
            if (string.CompareOrdinal(_text, _position, word, 0, word.Length) != 0)
                return false;
            _position += word.Length;
            return true;
        }

        private Token ReadNumber()
        {
            // Collects a run of digits, signs, '.', 'e' and 'E', and classifies it by whether any
            // of the last three appeared. For example, "42" gives Int with text "42", and "-1.5e3"
            // gives Double with text "-1.5e3". The text is not checked further here.
            int start = _position;
            bool isDouble = false;
            while (_position < _text.Length)
            {
                char c = _text[_position];
                if (c == '.' || c == 'e' || c == 'E')
                    isDouble = true;
                else if (!(char.IsDigit(c) || c == '-' || c == '+'))
                    break;
                _position++;
            }
            return new Token { TokenType = isDouble ? TokenType.Double : TokenType.Int, Text = _text.Substring(start, _position - start) };
        }

        private Token ReadString()
        {
            // Escapes are decoded while reading, so the token text holds the final characters.
            // Reaching the end before a closing quote throws, including when the end comes right
            // after a backslash.
            StringBuilder sb = new StringBuilder();
            _position++; // opening quote
            while (_position < _text.Length)
            {
                char c = _text[_position++];
                if (c == '"')
                    return new Token { TokenType = TokenType.String, Text = sb.ToString() };
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                if (_position >= _text.Length)
                    break;
                char escaped = _text[_position++];
                switch (escaped)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (_position + 4 > _text.Length)
                            throw new TokenException("Incomplete \\u escape");
                        sb.Append((char)int.Parse(_text.Substring(_position, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                        _position += 4;
                        break;
                    // Keeps the character after the backslash unchanged, so an unlisted escape
                    // such as \q yields q.
                    default: sb.Append(escaped); break; // \" \\ \/
                }
            }
            throw new TokenException("Unterminated string in JSON text");
        }
    }
}
