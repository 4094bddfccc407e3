/*
 * Turns a generic-event rule such as "a" AND ("b" OR "c") into the text of a regular expression.
 * ValidateGenericEventRule checks the rule's shape, and BuildGenericEventRuleTree parses it into a
 * tree of StringExpression leaves joined by CombinedExpression nodes. GetExpression on the root
 * renders the pattern, which FinishMatchExpression can anchor to the whole input. An AND is
 * rendered as every ordering of its operands, so they may appear in any order. The Match flag
 * passed down the tree decides whether AND operands sit directly next to each other or are
 * separated by ".*".
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace VideoOS.Generic.Events
{
    public static class GenericEventRules
    {
        /// <summary>
        /// Any node of the rule tree; GetExpression returns its regex fragment, with Match true
        /// joining AND operands directly and false putting ".*" between them.
        /// </summary>
        public interface ILogicalExpression
        {
            string GetExpression(bool Match);
        }

        /// <summary>
        /// Binary node joining part1 and part2 with operation; both parts must be set before
        /// GetExpression or AddParts runs, as neither checks them for null.
        /// </summary>
        public class CombinedExpression : ILogicalExpression
        {
            public enum LogicalOperator { AND, OR};

            public ILogicalExpression part1 { get; set; }
            public LogicalOperator operation { get; set; }
            public ILogicalExpression part2 { get; set; }
           
            /// <summary>
            /// Flattens a chain of ANDs into one list of operand fragments, so "a" AND ("b" AND
            /// "c") yields three parts permuted as a whole; an OR node adds itself as one bracketed
            /// part, which keeps its alternation from splitting the surrounding concatenation.
            /// </summary>
            protected void AddParts(List<string> Parts, bool Match)
            {
                if (operation == LogicalOperator.AND)
                {
                    if (part1 is CombinedExpression)
                        (part1 as CombinedExpression).AddParts(Parts, Match);
                    else
                        Parts.Add(part1.GetExpression(Match));
                    if (part2 is CombinedExpression)
                        (part2 as CombinedExpression).AddParts(Parts, Match);
                    else
                        Parts.Add(part2.GetExpression(Match));
                }
                else
                    Parts.Add("(" + GetExpression(Match) + ")");
            }

            /// <summary>
            /// Rearranges elements in place into the ordering numbered by factoradic, from 0 to
            /// n!-1: each step takes factoradic mod i as the slot to swap with i-1, then divides by
            /// i, so each number in that range gives a different order. With ["a","b"], 0 swaps
            /// slots 1 and 0 giving ["b","a"], while 1 swaps slot 1 with itself and leaves
            /// ["a","b"].
            /// </summary>
            public static void Permutation(ref string[] elements, int factoradic)
            {
                for (int i = 2; i <= elements.Length; ++i)
                {
                    // swap
                    int j = factoradic % i;
                    string t = elements[i - 1];
                    elements[i - 1] = elements[j];
                    elements[j] = t;
                    factoradic /= i;
                }
            }

            /// <summary>
            /// For AND, builds one alternative per ordering of the flattened parts and wraps them
            /// all in brackets; for OR, joins the two sides with "|" and leaves bracketing to
            /// AddParts or FinishMatchExpression.
            /// </summary>
            public string GetExpression(bool Match)
            {
                string expression = string.Empty;

                if (operation == LogicalOperator.AND)
                {
                    StringBuilder s = new StringBuilder();
                    List<string> parts = new List<string>();
                    AddParts(parts, Match);

                    //count the permutations
                    int i;
                    // Counts n! orderings: 2 parts give 2 and 4 parts give 24, so the pattern
                    // grows factorially with the number of AND operands.
                    int permutationCount = 1;
                    for (i = 2; i <= parts.Count; ++i)
                        permutationCount *= i;

                    s.Append("(");
                    for (int j = 0; j < permutationCount; ++j)
                    {
                        // Each ordering starts from a fresh copy of parts, because Permutation
                        // works in place and its numbering assumes the original order.
                        string[] elements = parts.ToArray();

                        Permutation(ref elements, j);

                        for (i = 0; i < elements.Length; ++i)
                        {
                            s.Append(elements[i]);

                            // Trace for "a" AND "b": Match false gives "(b.*a|a.*b)", Match true
                            // gives "(ba|ab)".
                            if (!Match && (i != elements.Length - 1))
                                s.Append(".*");
                        }

                        if (j != permutationCount-1)
                            s.Append("|");
                    }
                    s.Append(")");
                    expression = s.ToString();
                    return expression;
                }
                else
                {
                    // A top-level OR is not bracketed here: "a" OR "b" gives a|b, whereas as an
                    // AND operand AddParts turns it into (a|b).
                    expression = part1.GetExpression(Match) + "|" + part2.GetExpression(Match);
                    return expression;
                }
            }
        }

        /// <summary>
        /// Leaf holding one quoted piece of the rule; GetExpression ignores Match and returns the
        /// escaped text.
        /// </summary>
        public class StringExpression : ILogicalExpression
        {
            private string _Expression;
            public string Expression
            {
                get
                {
                    return _Expression;
                }
                set
                {
                    // Prefixes each regex metacharacter listed below with a backslash, so "1.5*"
                    // is stored as "1\.5\*"; the getter returns this escaped form, not the raw
                    // input. A null value throws on the foreach.
                    StringBuilder s = new StringBuilder();
                    foreach (char c in value)
                    {
                        switch (c)
                        {
                            case '\\': s.Append(@"\\"); break;
                            case '(': s.Append(@"\("); break;
                            case ')': s.Append(@"\)"); break;
                            case '[': s.Append(@"\["); break;
                            case ']': s.Append(@"\]"); break;
                            case '{': s.Append(@"\{"); break;
                            case '}': s.Append(@"\}"); break;
                            case '<': s.Append(@"\<"); break;
                            case '>': s.Append(@"\>"); break;
                            case '*': s.Append(@"\*"); break;
                            case '.': s.Append(@"\."); break;
                            case '+': s.Append(@"\+"); break;
                            case '$': s.Append(@"\$"); break;
                            case '^': s.Append(@"\^"); break;
                            case ':': s.Append(@"\:"); break;
                            case '|': s.Append(@"\|"); break;
                            case '?': s.Append(@"\?"); break;
                            default: s.Append(c); break;
                        }
                    }
                    _Expression = s.ToString();
                }
            }
            public string GetExpression(bool Match)
            {
                return Expression;
            }
        }

        /// <summary>
        /// Anchors a rendered expression to the whole input, so "a|b" becomes "^(a|b)$"; the
        /// brackets make both anchors apply to every alternative. A null or empty expression gives
        /// an empty string rather than an anchored empty pattern.
        /// </summary>
        public static string FinishMatchExpression(string expression)
        {
            if (string.IsNullOrEmpty(expression))
                return string.Empty;

            StringBuilder s = new StringBuilder();
            s.Append('^');
            s.Append('(');
            s.Append(expression);
            s.Append(')');
            s.Append('$');
            return s.ToString();
        }

        /// <summary>
        /// Builds the expression tree from a rule. It validates first, so the parser below can
        /// assume balanced quotes and brackets and a word between operands. It
        /// returns null only when the rule has no quoted text.
        /// </summary>
        public static ILogicalExpression BuildGenericEventRuleTree(string Rule)
        {
            ValidateGenericEventRule(Rule);

            // rule = "blah blah" and ("blah blah 1" or "blah blah 2")

            Stack<ILogicalExpression> pS = new Stack<ILogicalExpression>();
            // pS saves the operand built before each opening bracket, or null if there was none,
            // and oS the operator linking it to the bracket's contents; oS gets an entry only for
            // non-null saves, so ')' pops it only then.
            Stack<CombinedExpression.LogicalOperator> oS = new Stack<CombinedExpression.LogicalOperator>();
            bool inString = false;
            // curOp holds the last AND or OR word seen and is not cleared after use; curPart is
            // the tree built so far at the current bracket level.
            CombinedExpression.LogicalOperator? curOp = null;
            ILogicalExpression curPart = null;
            StringBuilder cur = new StringBuilder();
            bool ignoreChar = false;
            // pos becomes the zero-based index of c and is passed to the exception as the error
            // position.
            int pos = -1;
            foreach (char c in Rule)
            {
                pos++;
                // The character after a backslash is kept as text even if it is a quote, bracket
                // or space; the backslash itself is dropped.
                if (ignoreChar)
                {
                    ignoreChar = false;
                    cur.Append(c);
                    continue;
                }

                switch (c)
                {
                    case '"':
                        if (inString)
                        {
                            // Operands fold strictly left to right with no precedence: "a" OR "b"
                            // AND "c" becomes ("a" OR "b") AND "c". A second operand with no
                            // operator word seen yet throws FormatError5 at its closing quote.
                            if (curPart == null)
                                curPart = new StringExpression { Expression = cur.ToString() };
                            else
                            {
                                if (curOp == null)
                                    throw new ValueInvalidFormatException("FormatError5", pos);
                                curPart = new CombinedExpression { part1 = curPart, part2 = new StringExpression { Expression = cur.ToString() }, operation = curOp.Value };
                            }
                            cur.Length = 0;
                        }
                        else
                        {
                            // A word touching the opening quote ends here, as it would at a space.
                            if (cur.ToString().ToUpper() == "AND")
                                curOp = CombinedExpression.LogicalOperator.AND;
                            if (cur.ToString().ToUpper() == "OR")
                                curOp = CombinedExpression.LogicalOperator.OR;
                            cur.Length = 0;
                        }
                        inString = !inString;
                        continue;

                    case '(':
                        // Inside quotes a bracket or space is ordinary text and breaks out of the
                        // switch to be appended.
                        if (inString)
                            break;
                        // A word touching the bracket ends here, as it would at a space. An
                        // operand before the bracket needs an AND or OR word between them.
                        if (cur.ToString().ToUpper() == "AND")
                            curOp = CombinedExpression.LogicalOperator.AND;
                        if (cur.ToString().ToUpper() == "OR")
                            curOp = CombinedExpression.LogicalOperator.OR;
                        cur.Length = 0;
                        if (curPart != null && curOp == null)
                            throw new ValueInvalidFormatException("FormatError5", pos);
                        // Null is pushed when the bracket has no earlier operand, as in ("a" OR
                        // "b") AND "c".
                        pS.Push(curPart);
                        if (curPart != null)
                            oS.Push(curOp.Value);
                        curPart = null;
                        continue;

                    case ')':
                        if (inString)
                            break;

                        // Trace "a" AND ("b" OR "c"): '(' saved "a" with AND, the group built "b"
                        // OR "c", and here they join as part1 and part2.
                        ILogicalExpression previous = pS.Pop();
                        if (previous != null)
                            curPart = new CombinedExpression { part1 = previous, part2 = curPart, operation = oS.Pop() };
                        continue;

                    case ' ':
                        if (inString)
                            break;
                        // A space ends an unquoted word; only AND or OR, in any case, sets curOp,
                        // and the word is then discarded.
                        string opString = cur.ToString();
                        if (opString.ToUpper() == "AND")
                            curOp = CombinedExpression.LogicalOperator.AND;
                        if (opString.ToUpper() == "OR")
                            curOp = CombinedExpression.LogicalOperator.OR;
                        cur.Length = 0;
                        continue;

                    case '!':
                        break;

                    case '\\':
                        ignoreChar = true;
                        continue;

                    // all other cases no special handling.
                    default:
                        break;
                }
                cur.Append(c);
            }

            return curPart;
        }

        /// <summary>
        /// Single pass that throws ValueInvalidFormatException with a resource key and the
        /// zero-based index of the offending character, or of the last character for errors found
        /// at the end (-1 for an empty rule). A valid rule alternates quoted operands or bracket
        /// groups with exactly one unquoted word between them; which word it is is left to
        /// BuildGenericEventRuleTree. A null rule throws on the foreach.
        /// </summary>
        public static void ValidateGenericEventRule(string Rule)
        {
            int bracketLevel = 0;
            bool inString = false;
            // expectBinary is true right after an operand, a closing quote, and stays true through
            // closing brackets until an operator word starts.
            bool expectBinary = false;
            // Set by unquoted word characters and cleared by an opening quote or bracket, so at
            // the end it shows whether the rule closed on an operator word.
            bool wasCharInString = false;
            // True while the previous character belonged to an unquoted word, letting later
            // letters of that word pass the FormatError5 check; a space, quote or bracket clears
            // it, so a second word between operands fails.
            bool wasCharNotInStringNotSpace = false;
            bool ignoreChar = false;
            int charEvaluationPoint = -1;
            foreach (char c in Rule)
            {
                charEvaluationPoint++;
                if (ignoreChar)
                {
                    ignoreChar = false;
                    continue;
                }

                switch (c)
                {
                    case '"':

                        wasCharNotInStringNotSpace = false; 
                        // An operand may not open right after another with no word between them
                        // (FormatError2); closing the quote makes an operator expected next.
                        if (!inString)
                        {
                            if (expectBinary)
                                throw new ValueInvalidFormatException("FormatError2", charEvaluationPoint);
                            wasCharInString = false;
                        }
                        else
                            expectBinary = true;
                        inString = !inString;
                        continue;

                    case '(':
                        if (inString)
                            continue;
                        wasCharNotInStringNotSpace = false; 
                        // Likewise a bracket group cannot directly follow an operand
                        // (FormatError3).
                        if (expectBinary)
                            throw new ValueInvalidFormatException("FormatError3", charEvaluationPoint);
                        bracketLevel++;
                        wasCharInString = false;
                        continue;

                    case ')':
                        if (inString)
                            continue;
                        wasCharNotInStringNotSpace = false; 
                        // A closing bracket needs an operand just before it and an open bracket to
                        // match, so "()" and a leading ")" fail with FormatError4.
                        if (!expectBinary || (bracketLevel  == 0))
                            throw new ValueInvalidFormatException("FormatError4", charEvaluationPoint);
                        bracketLevel--;
                        continue;

                    case ' ':
                        if (inString)
                            continue;
                        wasCharNotInStringNotSpace = false;
                        continue;

                    case '!':
                        break;

                    case '\\':
                        // Backslash escapes are allowed only inside quotes (FormatError1), and the
                        // escaped character is skipped whatever it is.
                        if (inString == false)
                            throw new ValueInvalidFormatException("FormatError1", charEvaluationPoint);
                        ignoreChar = true;
                        continue;
                }

                // Any other unquoted character, '!' included, counts as part of an operator word:
                // it must follow an operand or continue the word already begun.
                if (!inString)
                {
                    if (!expectBinary && !wasCharNotInStringNotSpace)
                        throw new ValueInvalidFormatException("FormatError5", charEvaluationPoint);
                    expectBinary = false;
                    wasCharInString = true;
                    wasCharNotInStringNotSpace = true;
                }
                
            }
            // End checks, in order: unclosed bracket (6), unclosed quote (7), rule ending on a
            // word (8), and no operand at all, as for an empty or all-space rule (9).
            if (bracketLevel != 0)
                throw new ValueInvalidFormatException("FormatError6", charEvaluationPoint);
            if (inString)
                throw new ValueInvalidFormatException("FormatError7", charEvaluationPoint);
            if (wasCharInString)
                throw new ValueInvalidFormatException("FormatError8", charEvaluationPoint);
            if (!expectBinary)
                throw new ValueInvalidFormatException("FormatError9", charEvaluationPoint);
        }
    }
}
