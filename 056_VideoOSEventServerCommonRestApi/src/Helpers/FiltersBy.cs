/*
 * Parses filter query text such as eq:'a',gt:('b','c') into a dictionary from operator to value,
 * and writes it back out. Parse chooses between two forms: a bare value, kept under
 * Operator.Default, or a comma-separated list of operator:value pairs. Both routes walk the text
 * with one EvsCharEnumerator passed by ref. Each helper starts on its first character and leaves
 * the enumerator on the first character after what it consumed. TValue (int, string or DateTime)
 * decides how scalars are read, and a parenthesised group becomes a List<object>.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.Infrastructure;

namespace VideoOS.EventServer.Common.RestApi.Helpers {
    /// <summary>
    /// Each key holds either a single TValue or, for a parenthesised group, the List&lt;object&gt;
    /// the parser built.
    /// </summary>
    public class FiltersBy<TValue> : System.Collections.Generic.Dictionary<Operator, object> {
        const char OperatorSeparator = ',';
        const char OperatorDelimiterEnd = ':';
        const char StringDelimiter = '\'';
        const char ArrayDelimiterStart = '(';
        const char ArrayDelimiterEnd = ')';
        const char ArrayItemSeparator = ',';

        /// <summary>
        /// Succeeds only when the stored value is itself a TValue; a list stored for the key gives
        /// false and the default value.
        /// </summary>
        public bool TryGetSingleValue(Operator key, out TValue value) {
            object val;
            if (this.TryGetValue(key, out val) && val is TValue) {
                TValue v = (TValue)val;
                value = v;
                return true;
            } else {
                value = default(TValue);
                return false;
            }
        }

        /// <summary>
        /// Accepts a value already typed as IEnumerable&lt;TValue&gt;, or the parser's
        /// List&lt;object&gt; when every item is a TValue, which is copied into a typed list. A
        /// single value or any other type gives false and null.
        /// </summary>
        public bool TryGetEnumerable(Operator key, out System.Collections.Generic.IEnumerable<TValue> value) {
            object val;
            if (this.TryGetValue(key, out val)) {
                System.Collections.Generic.IEnumerable<TValue> vals = val as System.Collections.Generic.IEnumerable<TValue>;
                if (vals != null) {
                    value = vals;
                    return true;
                }
                System.Collections.Generic.List<object> objs = val as System.Collections.Generic.List<object>;
                if (objs != null && objs.All(o => o is TValue)) {
                    value = objs.Cast<TValue>().ToList();
                    return true;
                }
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Parse a string that might contain operators (e.g. eq, gt, etc...), with optional parenthesis for
        /// an array.
        /// <br/>
        /// As single value:
        /// <code>
        /// 'myValue'
        /// </code>
        /// As single value with logical operator
        /// <code>
        /// eq:'myValue'
        /// </code>
        /// With multiple filter operators
        /// <code>
        /// eq:'myValue',gt:'otherValue'
        /// </code>
        /// With multiple values for operator
        /// <code>
        /// eq:('myValue','oneMoreValue')
        /// </code>
        /// With multiple values for operator and multiple filter operators
        /// <code>
        /// eq:('myValue','oneMoreValue'),gt:'otherValue'
        /// </code>
        /// </summary>
        public static FiltersBy<TValue> Parse(string str) {
            Regex r = new Regex(@"^\s*[a-zA-Z]+:");

            // Without a leading word and colon, the whole text is one value: "'x'" gives {Default:
            // "x"}, while "eq:'x'" goes to ParseOperators.
            return !r.Match(str).Success ? new FiltersBy<TValue>() { { Operator.Default, ParseSingleValue(str) } } : ParseOperators(str);
        }

        /// <summary>
        /// Returns false only when the text runs out while skipping. Because the exhausted
        /// enumerator reports a space, the loop reaches that end instead of stopping before it.
        /// </summary>
        private static bool SkipWhitespaces(ref EvsCharEnumerator itr) {
            while (char.IsWhiteSpace(itr.Current))
                if (!itr.MoveNext()) return false;

            return true;
        }

        private static int CharToInt(char chr) {
            return chr - '0';
        }

        /// <summary>
        /// Reads consecutive decimal digits and stops at the first non-digit or at the end. A
        /// leading sign fails the digit check and throws. "42," returns 42 and leaves the
        /// enumerator on the comma.
        /// </summary>
        private static int ParseInt(ref EvsCharEnumerator itr) {
            if (!char.IsDigit(itr.Current))
                throw new FormatException(string.Format("'[0-9]' was expected but '{0}' was found", itr.Current));

            int val = 0;
            while (char.IsDigit(itr.Current)) {
                val = (val * 10) + CharToInt(itr.Current);
                if (!itr.MoveNext())
                    break;
            }

            return val;
        }

        /// <summary>
        /// Reads a single-quoted string in which a doubled quote stands for one quote: 'it''s'
        /// yields it's. Running out of text before the closing quote throws FormatException.
        /// </summary>
        private static string ParseStr(ref EvsCharEnumerator itr) {
            if (itr.Current != StringDelimiter)
                throw new FormatException(string.Format("'{0}' was expected but '{1}' was found", StringDelimiter, itr.Current));

            itr.MoveNext();

            var sb = new StringBuilder();
            while (true) {
                if (itr.Current == StringDelimiter) {
                    // After a quote, a second quote is an escaped quote. Anything else, or the
                    // end, closes the string and leaves the enumerator just past it.
                    if (itr.MoveNext() && itr.Current == StringDelimiter)
                        sb.Append(StringDelimiter);
                    else
                        break;
                } else
                    sb.Append(itr.Current);
                if (!itr.MoveNext())
                    throw new FormatException(string.Format("'{0}' was expected but the end of the value was found", StringDelimiter));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Copies the text between the quotes unchanged and passes it to
        /// Converter.ParseDateTimeString; the last MoveNext steps past the closing quote.
        /// </summary>
        private static System.DateTime ParseDateTime(ref EvsCharEnumerator itr) {
            if (itr.Current != StringDelimiter)
                throw new FormatException(string.Format("'{0}' was expected but '{1}' was found", StringDelimiter, itr.Current));

            var sb = new StringBuilder();
            while (itr.MoveNext() && itr.Current != StringDelimiter)
                sb.Append(itr.Current);
            itr.MoveNext();

            return Converter.ParseDateTimeString(sb.ToString());
        }

        /// <summary>
        /// Collects every character up to the colon as the operator name, steps past the colon, and
        /// lets StringToOperatorMapper turn the name into an Operator.
        /// </summary>
        private static Operator ParseOperator(ref EvsCharEnumerator itr) {
            var sb = new StringBuilder();
            while (itr.Current != OperatorDelimiterEnd) {
                sb.Append(itr.Current);
                if (!itr.MoveNext())
                    throw new ArgumentException("Filter is missing operator delimiter (colon)");
            }
            itr.MoveNext();

            return StringToOperatorMapper.ConvertStringToEnum(sb.ToString());
        }

        /// <summary>
        /// Parses '(' item, item ')' with each item read by ParseValue, so groups can nest.
        /// Whitespace around items is skipped, and the final MoveNext steps past ')'.
        /// </summary>
        private static System.Collections.Generic.List<object> ParseArray(ref EvsCharEnumerator itr) {
            if (itr.Current != ArrayDelimiterStart)
                throw new FormatException(string.Format("'{0}' was expected but '{1}' was found", ArrayDelimiterStart, itr.Current));

            var lst = new System.Collections.Generic.List<object>();
            // Each pass starts on '(' or on the comma before the next item and moves onto that
            // item; the loop also ends if the text runs out.
            while (itr.MoveNext()) {
                SkipWhitespaces(ref itr);
                var val = ParseValue(ref itr);
                lst.Add(val);

                SkipWhitespaces(ref itr);

                if (itr.Current == ArrayDelimiterEnd)
                    break;

                if (itr.Current != ArrayItemSeparator)
                    throw new FormatException(string.Format("'{0}' or '{1}' was expected but '{2}' was found", ArrayItemSeparator, ArrayDelimiterEnd, itr.Current));
            }
            itr.MoveNext();

            return lst;
        }

        /// <summary>
        /// A '(' always starts a group. Otherwise TValue alone picks the scalar parser, so the same
        /// text parses differently for FiltersBy&lt;int&gt; and FiltersBy&lt;string&gt;.
        /// </summary>
        private static object ParseValue(ref EvsCharEnumerator itr) {
            if (itr.Current == ArrayDelimiterStart)
                return ParseArray(ref itr);

            switch (System.Type.GetTypeCode(typeof(TValue)))
            {
            case TypeCode.Int32:
                return ParseInt(ref itr);
            case TypeCode.String:
                return ParseStr(ref itr);
            case TypeCode.DateTime:
                return ParseDateTime(ref itr);
            default:
                throw new FormatException("Values of type 'TValue' are not supported");
            }
        }

        /// <summary>
        /// Loops over operator:value pairs separated by commas, with whitespace allowed around each
        /// part; the loop ends when skipping whitespace reaches the end.
        /// </summary>
        private static FiltersBy<TValue> ParseOperators(string str) {
            var filters = new FiltersBy<TValue>();

            var itr = new EvsCharEnumerator(str);
            if (!string.IsNullOrEmpty(str)) {
                while (SkipWhitespaces(ref itr)) {
                    Operator o = ParseOperator(ref itr);
                    SkipWhitespaces(ref itr);

                    object val = ParseValue(ref itr);
                    // A repeated operator makes Dictionary.Add throw ArgumentException, so
                    // eq:'a',eq:'b' is rejected.
                    filters.Add(o, val);

                    // Ending right after a value is the normal exit; otherwise the next character
                    // must be the separator.
                    if (!SkipWhitespaces(ref itr)) break;

                    if (itr.Current != OperatorSeparator)
                        throw new FormatException(String.Format("'{0}' was expected but '{1}' was found", OperatorSeparator, itr.Current));

                    itr.MoveNext();
                }
            }

            return filters;
        }

        /// <summary>
        /// Used only when no operator prefix was found; characters after the first value are not
        /// examined.
        /// </summary>
        private static object ParseSingleValue(string str) {
            var itr = new EvsCharEnumerator(str);

            SkipWhitespaces(ref itr);

            return ParseValue(ref itr);
        }

        /// <summary>
        /// Writes each pair as name:value joined by commas. The name comes from
        /// StringToOperatorMapper, and values use the syntax Parse reads back.
        /// </summary>
        public string Unparse()
        {
            string UnparseValue(object obj) {
                switch (obj) {
                    case System.DateTime d:
                        // currently system is only able to handle utc dates so convert to utc before sending it to the server
                        return "'" + d.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture) + "'";
                    case int i:
                        return i.ToString(CultureInfo.InvariantCulture);
                    case string s:
                        // Doubling quotes mirrors ParseStr: it's becomes 'it''s'.
                        return "'" + s.Replace("'", "''") + "'";
                    // Checked after string, because a string is also IEnumerable and would
                    // otherwise be written as a list of characters.
                    case System.Collections.IEnumerable enumerable:
                        var items = enumerable.Cast<object>().Select(UnparseValue);
                        string res = "(" + string.Join(OperatorSeparator.ToString(), items) + ")";
                        return res;
                    default:
                        // An unsupported value gives null, which the concatenation below writes as
                        // nothing after the colon.
                        return null;
                }
            }
            return string.Join(OperatorSeparator.ToString(), this.Select(op => StringToOperatorMapper.ConvertEnumToStringToEnum(op.Key) + OperatorDelimiterEnd + UnparseValue(op.Value)));
        }

        public override string ToString() {
            return Unparse();
        }
    }
}
