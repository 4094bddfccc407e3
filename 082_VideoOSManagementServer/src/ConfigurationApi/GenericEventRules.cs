using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Commonly used rules
    /// </summary>
    public static class GenericEventRules
    {
        /// <summary>
        /// Finish a MATCH expression
        /// </summary>
        /// <param name="expression">The expressioin</param>
        /// <returns></returns>
        public static string FinishMatchExpression(string expression)
        {
            // Null or empty input gives an empty string, not "^()$", so the caller gets no pattern
            // at all.
            if (string.IsNullOrEmpty(expression))
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            // The anchors and the group make a match expression cover the whole input; the group
            // keeps an OR such as a|b inside both anchors, so "ab" becomes "^(ab)$".
            sb.Append('^');
            sb.Append('(');
            sb.Append(expression);
            sb.Append(')');
            sb.Append('$');
            return sb.ToString();
        }

        /// <summary>
        /// Convert a generic event rule into a tree of logical expressions
        /// </summary>
        /// <param name="rule"></param>
        /// <returns></returns>
        public static ILogicalExpression BuildGenericEventRuleTree(string rule)
        {
            // Validation runs first, so the parser below can assume balanced parentheses, closed
            // strings and proper escapes; because of that the stack pops do not guard against
            // empty stacks.
            ValidateGenericEventRule(rule);

            Stack<ILogicalExpression> expStack = new Stack<ILogicalExpression>(); // previous parsed expression of ()
            Stack<CombinedExpression.LogicalOperator> logicalStack = new Stack<CombinedExpression.LogicalOperator>(); // previous parsed logical operator of ()
            // An operator stays set until another AND or OR word replaces it, so it applies to
            // every later string until then.
            CombinedExpression.LogicalOperator? logicalOperator = null;  // current logical operator, if not present (ie. not set) then AND

            ILogicalExpression litExpression = null;  // literal expression

            StringBuilder sb = new StringBuilder();

            bool inString = false;  // in a "string"
            bool inEsc = false;  // last character was an escape character

            int position = -1;
            foreach (char c in rule.ToCharArray())
            {
                position++;
                // An escaped character is copied as it is, so \" or \\ inside a string adds just
                // the second character.
                if (inEsc)
                {
                    inEsc = false;
                    sb.Append(c);
                }
                else
                {
                    switch (c)
                    {
                        case '\\':  // escape character in string
                            inEsc = true;
                            break;
                        case '"':  // start or end of a string-expression
                            if (inString)
                            {
                                // The first string at a level becomes the expression; each later
                                // string is joined to what is there from left to right, so "a" AND
                                // "b" OR "c" becomes ((a AND b) OR c) with no precedence.
                                if (litExpression == null)
                                {
                                    litExpression = new StringExpression() { Expression = sb.ToString() };
                                }
                                else
                                {
                                    // This defensive check fails with the same error key as the
                                    // validator when two strings have no operator word between
                                    // them.
                                    if (logicalOperator == null)
                                        throw new ValueInvalidFormatException("FormatError5", position);
                                    litExpression = new CombinedExpression() { Part1 = litExpression, Part2 = new StringExpression() { Expression = sb.ToString() }, Operation = logicalOperator.Value };
                                }
                                // The buffer is cleared so the closing quote's text is not read as
                                // an operator word later.
                                sb.Length = 0;
                            }
                            else
                            {
                                // A word touching the opening quote ends here, as it would at a space.
                                string op = sb.ToString().ToUpper(CultureInfo.InvariantCulture);
                                if (op == "AND")
                                    logicalOperator = CombinedExpression.LogicalOperator.AND;
                                if (op == "OR")
                                    logicalOperator = CombinedExpression.LogicalOperator.OR;
                                sb.Length = 0;
                            }
                            inString = !inString;
                            break;
                        case '(':
                            if (!inString)
                            {
                                // A word touching the parenthesis ends here, as it would at a space.
                                string op = sb.ToString().ToUpper(CultureInfo.InvariantCulture);
                                if (op == "AND")
                                    logicalOperator = CombinedExpression.LogicalOperator.AND;
                                if (op == "OR")
                                    logicalOperator = CombinedExpression.LogicalOperator.OR;
                                sb.Length = 0;
                                if (litExpression != null && logicalOperator == null)
                                    throw new ValueInvalidFormatException("FormatError5", position);
                                // A null is also pushed for a group at the start of a level, so
                                // each ')' pops exactly one entry; an operator is pushed only when
                                // there is something for it to join.
                                expStack.Push(litExpression);   // save current
                                if (litExpression != null)
                                    logicalStack.Push(logicalOperator.Value);
                                litExpression = null;
                            }
                            else
                                sb.Append(c);
                            break;
                        case ')':
                            if (!inString)
                            {
                                // When the saved expression was null, the group's result simply
                                // becomes the current expression.
                                ILogicalExpression e = expStack.Pop();  // retrive previous
                                if (e != null)
                                {
                                    litExpression = new CombinedExpression() { Part1 = e, Part2 = litExpression, Operation = logicalStack.Pop() };
                                }
                            }
                            else
                                sb.Append(c);
                            break;
                        case ' ':
                            if (!inString)
                            {
                                // A space ends a bare word outside a string; any word other than
                                // AND or OR (in any case) is dropped, and the operator is left as
                                // it was.
                                string op = sb.ToString();
                                if (op.ToUpper(CultureInfo.InvariantCulture) == "AND")
                                    logicalOperator = CombinedExpression.LogicalOperator.AND;
                                if (op.ToUpper(CultureInfo.InvariantCulture) == "OR")
                                    logicalOperator = CombinedExpression.LogicalOperator.OR;
                                sb.Length = 0;
                            }
                            else
                                sb.Append(c);
                            break;
                        default:
                            sb.Append(c);
                            break;
                    }
                }
            }
            // This is null if the rule held no strings, but the validator rejects that case first.
            return litExpression;
        }

        /// <summary>
        /// Validate rule syntax
        /// </summary>
        /// <param name="rule">The rule string</param>
        /// <exception cref="ArgumentNullException">The rule was null</exception>
        /// <exception cref="ValueInvalidFormatException">The rule had an invalid format</exception>
        public static void ValidateGenericEventRule(string rule)
        {
            // Null throws ArgumentNullException; every format error throws
            // ValueInvalidFormatException carrying an error key and the index where checking
            // stopped.
            if (rule == null)
            {
                throw new ArgumentNullException("rule");
            }
            int parentheses = 0;    // increase on ('s and decrease on )'
            bool inString = false;  // in a "string"
            bool inLitString = false;  // inside literal string
            // Despite the name, spcBetween is true while the last token outside a string was a
            // word, and so no string has yet followed an operator.
            bool spcBetween = false;  // false between two words (or literal strings)
            // spcAfter is true only right after a word character; a space, quote or parenthesis
            // clears it, so a word character is accepted only after a string or inside a word.
            bool spcAfter = false;  // false after a word (but not after a litteral string)
            bool inEsc = false;  // last character was an escape character
            int position = -1;
            foreach (char c in rule.ToCharArray())
            {
                position++;
                if (inEsc)  // we found a \ character in string
                    inEsc = false;
                else
                {
                    switch (c)
                    {
                        case '\\':  // escape character only allowed inside a string
                            if (!inString)
                            {
                                throw new ValueInvalidFormatException("FormatError1", position);
                            }
                            inEsc = true;
                            break;
                        case '"':  // start or end of a string-expression
                            // Clearing spcAfter means a word must be separated from the closing
                            // quote by a space.
                            spcAfter = false;  // spcAfter is false after a string
                            if (!inString)  // we are about to enter a string
                            {
                                // inLitString is set only by a closing quote and is cleared by a
                                // word, so two strings in a row, like "a" "b", fail here.
                                if (inLitString)  // we found a new string after a previous string
                                {
                                    throw new ValueInvalidFormatException("FormatError2", position);
                                }
                                spcBetween = false; // we must have a space-operator (AND,OR) before a new string
                            }
                            else  // we are about to leave a string
                                inLitString = true;  // a string is an expression
                            inString = !inString;
                            break;
                        case '(':  // start expression, increment expression level by one
                            if (!inString)  // ( inside a string is ignored
                            {
                                spcAfter = false;  // spcAfter is false after (
                                // A '(' right after a string, with no operator word in between, is
                                // rejected.
                                if (inLitString)
                                {
                                    throw new ValueInvalidFormatException("FormatError3", position);
                                }

                                parentheses++;
                                spcBetween = false; // we must have a space-operator (AND,OR) after (
                            }
                            break;
                        case ')':  // end expression, decrement expression level by one
                            if (!inString)
                            {
                                spcAfter = false;  // spcAfter is false after )
                                // ')' must follow a string, so "()" and "(AND)" fail, and it may
                                // not close more groups than were opened.
                                if (!inLitString || parentheses == 0)
                                {
                                    throw new ValueInvalidFormatException("FormatError4", position);
                                }
                                parentheses--;
                            }
                            break;
                        case ' ':  // a space is allowed part of a string and as an operator (AND,OR) 
                            if (!inString)
                                spcAfter = false;  // spcAfter is false when we find space outside a string
                            break;
                        default:
                            if (!inString)  // a valid string (AND, OR, or word)
                            {
                                // A word may only start right after a string (and a space) or
                                // continue a word; so a rule that starts with a word, or a word
                                // right after '(', fails.
                                if (!inLitString && !spcAfter)
                                    throw new ValueInvalidFormatException("FormatError5", position);

                                inLitString = false;  // a string must be started before setting true
                                spcBetween = true;  // spcBetween is tru after a word
                                spcAfter = true;  // spcAfter is true after a word
                            }
                            break;
                    }
                }
            }
            // End checks run in this order, so a rule with several faults reports the first of
            // them in this list; the position is always the last index.
            if (parentheses != 0)
                throw new ValueInvalidFormatException("FormatError6", position);  // expressionlevel not 0
            if (inString)
                throw new ValueInvalidFormatException("FormatError7", position);  // still inString
            // A rule ending in an operator word, like "a" AND, fails here.
            if (spcBetween)
                throw new ValueInvalidFormatException("FormatError8", position);  // only one string-expression at highest level
            // Empty or blank rules end here, since no string ever closed.
            if (!inLitString)
            {
                // empty expression, never been in a string-expression
                throw new ValueInvalidFormatException("FormatError9", position);
            }
        }
        /// <summary>
        /// An interface for logical expressions
        /// </summary>
        public interface ILogicalExpression
        {
            /// <summary>
            /// Get the expression
            /// </summary>
            /// <param name="match">Is the expression used in a match?</param>
            /// <returns></returns>
            string GetExpression(bool match);
        }
        /// <summary>
        /// String expression. (Matches a string, all characters will be converted so it matches literally)
        /// </summary>
        internal class StringExpression : ILogicalExpression
        {
            private string _Expression;

            /// <summary>
            /// The expression
            /// </summary>
            internal string Expression
            {
                get { return _Expression; }
                set
                {
                    // Setting the value stores a regex-escaped copy, so the getter never returns
                    // the raw text; a null value is stored as an empty string.
                    StringBuilder sb = new StringBuilder();
                    if (value != null)
                    {
                        // Only the listed characters are escaped; others, such as '-', are copied
                        // as they are.
                        foreach (char c in value.ToCharArray())
                        {
                            switch (c)
                            {
                                case '\\':
                                    sb.Append("\\\\");
                                    break;
                                case '(':
                                    sb.Append("\\(");
                                    break;
                                case ')':
                                    sb.Append("\\)");
                                    break;
                                case '[':
                                    sb.Append("\\[");
                                    break;
                                case ']':
                                    sb.Append("\\]");
                                    break;
                                case '{':
                                    sb.Append("\\{");
                                    break;
                                case '}':
                                    sb.Append("\\}");
                                    break;
                                case '<':
                                    sb.Append("\\<");
                                    break;
                                case '>':
                                    sb.Append("\\>");
                                    break;
                                case '*':
                                    sb.Append("\\*");
                                    break;
                                case '.':
                                    sb.Append("\\.");
                                    break;
                                case '+':
                                    sb.Append("\\+");
                                    break;
                                case '$':
                                    sb.Append("\\$");
                                    break;
                                case '^':
                                    sb.Append("\\^");
                                    break;
                                case ':':
                                    sb.Append("\\:");
                                    break;
                                case '|':
                                    sb.Append("\\|");
                                    break;
                                case '?':
                                    sb.Append("\\?");
                                    break;
                                default:
                                    sb.Append(c);
                                    break;
                            }
                        }
                    }
                    _Expression = sb.ToString();
                }
            }
            /// <summary>
            /// Get the expression
            /// </summary>
            /// <param name="match">Is the expression used in a match?</param>
            /// <returns>string</returns>
            public string GetExpression(bool match)
            {
                // StringExpression is always literal, so the match flag has no effect here.
                return Expression;
            }
        }
        /// <summary>
        /// Combined expression. Combines the logical expressions AND or OR
        /// </summary>
        public class CombinedExpression : ILogicalExpression
        {
            /// <summary>
            /// A logical operator
            /// </summary>
            public enum LogicalOperator
            {
                AND,
                OR
            }
            /// <summary>
            /// First part of an expression
            /// </summary>
            public ILogicalExpression Part1 { get; set; }
            /// <summary>
            /// The logical operator
            /// </summary>
            public LogicalOperator Operation { get; set; }
            /// <summary>
            /// Last part of an expression
            /// </summary>
            public ILogicalExpression Part2 { get; set; }

            /// <summary>
            /// Add the parts of a combined expression to a list (used in a AND expression)
            /// </summary>
            /// <param name="parts">The parts can be added to this list</param>
            /// <param name="match">Match or search expression</param>
            /// <exception cref="ArgumentNullException">Parts was null</exception>
            protected void AddParts(List<string> parts, bool match)
            {
                if (parts == null)
                    throw new ArgumentNullException("parts");
                // AND chains are flattened into one list so that every ordering of all their parts
                // can be given; an OR part inside is kept whole in parentheses.
                if (Operation == LogicalOperator.AND)
                {
                    if (Part1 is CombinedExpression)
                        (Part1 as CombinedExpression).AddParts(parts, match);
                    else
                        parts.Add(Part1.GetExpression(match));
                    if (Part2 is CombinedExpression)
                        (Part2 as CombinedExpression).AddParts(parts, match);
                    else
                        parts.Add(Part2.GetExpression(match));
                }
                else
                {
                    // The parentheses stop an inner OR's '|' from splitting the surrounding
                    // ordering.
                    parts.Add("(" + GetExpression(match) + ")");
                }
            }
            /// <summary>
            /// Modify the array into a new permutation. The factoradic specifies which permutation.
            /// </summary>
            /// <param name="elements">Reference to the array with all elements, this will be manipulated</param>
            /// <param name="factoradic">The factoradic</param>
            public static void Permutation(ref string[] elements, int factoradic)
            {
                if (elements == null)
                    throw new ArgumentNullException("elements");
                // A factoradic index gives one ordering; for 3 items, 0 to 5 each give a distinct
                // one, although they do not come out in lexicographic order.
                for (int radix = 2; radix <= elements.Length; radix++)
                {
                    // position < radix, so swaps only touch the first radix elements.
                    int position = factoradic % radix;
                    string tmpdigit = elements[radix - 1];
                    elements[radix - 1] = elements[position];
                    elements[position] = tmpdigit;
                    factoradic /= radix;
                }
            }
            /// <summary>
            /// Get the complete expression
            /// </summary>
            /// <param name="match">Is the expression used in a match?</param>
            /// <returns>string</returns>
            public string GetExpression(bool match)
            {
                string expression = string.Empty;

                // AND is written as an alternation of all n! orderings, so "a" AND "b" AND "c"
                // gives 6 branches; the pattern grows factorially with the part count.
                if (Operation == LogicalOperator.AND)
                {
                    // AND find all permutations
                    StringBuilder sb = new StringBuilder();

                    List<string> parts = new List<string>();
                    AddParts(parts, match);
                    int factorial = 1;
                    // The factorial uses int, so for more than 12 parts it overflows without any
                    // check.
                    for (int radix = 2; radix <= parts.Count; radix++)
                        factorial *= radix;

                    sb.Append("(");
                    for (int i = 0; i < factorial; i++)
                    {
                        // A fresh copy is made for each index, because Permutation changes the
                        // array it is given.
                        var a = parts.ToArray();
                        Permutation(ref a, i);
                        for (int p = 0; p < a.Length; p++)
                        {
                            sb.Append(a[p]);
                            // A search lets any text appear between parts; in a match the parts
                            // must be next to each other, and the outer anchors then cover the
                            // whole line.
                            if (!match && (p != a.Length - 1))
                                sb.Append(".*");
                        }
                        if (i != factorial - 1)
                            sb.Append("|");
                    }
                    sb.Append(")");
                    return sb.ToString();
                }
                else
                {
                    // OR
                    expression = Part1.GetExpression(match) + "|" + Part2.GetExpression(match);
                }
                return expression;
            }
        }
    }
}
