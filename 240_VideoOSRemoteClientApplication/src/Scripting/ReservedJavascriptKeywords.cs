/*
 * Escapes JavaScript reserved words inside separator-delimited names so they can be used in
 * generated JScript, and reverses the escaping for display. Each segment between separators is
 * checked against one fixed, case-sensitive keyword set. A match is wrapped in underscores on the
 * way in and unwrapped on the way out. Segments that are not keywords, and the separators
 * themselves, pass through unchanged. The two methods undo each other for names whose segments do
 * not already have the form of an underscore-wrapped keyword.
 */
using System.Collections.Generic;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Scripting
{
    /// <summary>
    /// Holds only static members. Its shared state is the keyword set, which both methods only
    /// read, so calls do not depend on each other or on call order.
    /// </summary>
    public class ReservedJavascriptKeywords
    {
        /// <summary>
        /// Converts (if necessary) a name to a safe name, that can be used in a jscript script
        /// </summary>
        /// <param name="name">The name, normally a name with a dot (.) that imports a function</param>
        /// <param name="seperator">The seperator char, different from '_'</param>
        public static string ToSafeName(string name, char seperator = '.')
        {
            name.NullCheck();

            // Underscore is refused because it is the escape marker. Splitting on it would cut
            // "_new_" into pieces, and ToUnSafeName could no longer recognize the wrapped segment.
            if (seperator == '_') throw new System.ArgumentException("_ can not be used as seperator", nameof(seperator));

            var result = new List<string>();
            // Split keeps empty segments, so leading, trailing or doubled separators survive.
            // Example: "a..b" splits into "a", "", "b", and the empty segment is never a keyword,
            // so the join gives back "a..b".
            var names = name.Split(seperator);
            foreach (var n in names)
            {
                // Example: "this.new.Foo" becomes "_this_._new_.Foo". The set uses the default
                // ordinal comparer, so "This" or "NEW" are not matched and stay as written.
                if (_reservedKeywords.Contains(n))
                    result.Add("_" + n + "_");
                else
                    result.Add(n);
            }

            // Joining with the same separator restores the original layout. Only keyword segments
            // grow, by two characters each.
            return string.Join(seperator.ToString(), result);
        }

        /// <summary>
        /// Converts (if necessary) a name from a safe name, that can be show to the user.
        /// </summary>
        /// <param name="safeName">The safe name to be converted</param>
        /// <param name="seperator">The seperator char, different from '_'</param>
        public static string ToUnSafeName(string safeName, char seperator = '.')
        {
            safeName.NullCheck();

            // The same rule as in ToSafeName: the separator must differ from the escape marker, or
            // wrapped segments would be split apart before they could be unwrapped.
            if (seperator == '_') throw new System.ArgumentException("_ can not be used as seperator", nameof(seperator));

            var result = new List<string>();
            var safeNames = safeName.Split(seperator);
            foreach (var n in safeNames)
            {
                // The length test keeps "_" out of the unwrap step, where Substring(1, -1) would
                // throw. It also skips "__", whose inner part would be empty. Both fall through
                // and are kept as written.
                if (n.Length > 2 && n.StartsWith("_") && n.EndsWith("_"))
                {
                    // Removes exactly one underscore from each end. Example: "_new_" gives "new",
                    // while "__new__" gives "_new_", which is not in the set.
                    var mainPart = n.Substring(1, n.Length - 2);
                    // Only segments whose inner part is a keyword are unwrapped. An ordinary
                    // identifier such as "_tmp_" is returned unchanged, which keeps the conversion
                    // limited to what ToSafeName produces.
                    if (_reservedKeywords.Contains(mainPart))
                    {
                        result.Add(mainPart);
                        continue;
                    }
                }
                // Non-matching segments, including empty ones from doubled separators, are copied
                // so the segment count and order match the input.
                result.Add(n);
            }

            // Example: "_this_._new_.Foo" becomes "this.new.Foo" again. This is the inverse of the
            // ToSafeName example.
            return string.Join(seperator.ToString(), result);
        }

        //Reserved and unreserved keywords for javasript from  https://developer.mozilla.org/en/docs/Core_JavaScript_1.5_Reference:Reserved_Words
        private static HashSet<string> _reservedKeywords = new HashSet<string>(new[]
                                                                      {  
                                                                          "break",
                                                                          "case",
                                                                          "catch",
                                                                          "continue",
                                                                          "debugger",
                                                                          "default",
                                                                          "delete",
                                                                          "do",
                                                                          "else",
                                                                          "finally",
                                                                          "for",
                                                                          "function",
                                                                          "if",
                                                                          "in",
                                                                          "instanceof",
                                                                          "new",
                                                                          "return",
                                                                          "switch",
                                                                          "this",
                                                                          "throw",
                                                                          "try",
                                                                          "typeof",
                                                                          "var",
                                                                          "void",
                                                                          "while",
                                                                          "with",
                                                                          //ECMA-262 keywords reserved for future use:
                                                                          "class",
                                                                          "const",
                                                                          "enum",
                                                                          "export",
                                                                          "extends",
                                                                          "import",
                                                                          "super",
                                                                          //Future reserved keywords:
                                                                          "implements",
                                                                          "interface",
                                                                          "let",
                                                                          "package",
                                                                          "private",
                                                                          "protected",
                                                                          "public",
                                                                          "static",
                                                                          "yield",
                                                                          //Literals
                                                                          "null",
                                                                          "true",
                                                                          "false",
                                                                          "NaN",
                                                                          "Infinity",
                                                                          "undefined",
                                                                          //Tricky predefined  variables
                                                                          "eval",
                                                                          "arguments",
                                                                          "int",
                                                                          "byte",
                                                                          "char",
                                                                          "goto",
                                                                          "long",
                                                                          "final",
                                                                          "float",
                                                                          "short",
                                                                          "double",
                                                                          "native",
                                                                          "throws",
                                                                          "boolean",
                                                                          "abstract",
                                                                          "volatile",
                                                                          "transient",
                                                                          "synchronized"});
    }
}
