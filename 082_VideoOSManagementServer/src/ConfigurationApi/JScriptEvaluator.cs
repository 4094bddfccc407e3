/*
 * Evaluates a small boolean language of true, false, !, &&, ||, parentheses and brace-enclosed
 * conditions, and returns false for anything it cannot parse. The tokenizer and the
 * recursive-descent parser share static state: the statement, the position and the current symbol.
 * Evaluate therefore holds a lock for the whole run and sets that state before the first GetSymbol
 * call.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    public static class JScriptEvaluator 
    {
        private enum Symbol
        {
            TRUE,
            FALSE,
            OR,
            NOT,
            AND,
            END,
            PSTART,
            PEND,
            INVALID
        }

        private static object _lockObject = new object();

        /// <summary>
        /// symbol always holds the next unconsumed token; each parse step reads it and calls
        /// GetSymbol to move on.
        /// </summary>
        private static Symbol symbol = Symbol.END;
        private static string Statement;
        private static int ix = 0;

        public static bool Evaluate(string statement)
        {
            lock (_lockObject)
            {
                Statement = statement;
                ix = 0;
                symbol = GetSymbol();
                Symbol result = Expression();
                // Leftover tokens, such as a stray ")", make the whole statement false even when
                // the parsed prefix is true.
                if (symbol != Symbol.END) return false;
                return result ==Symbol.TRUE;
            }
        }

        /// <summary>
        /// Parses one operand and then any chain of &amp;&amp; and || to its right. Both operators
        /// have equal precedence and group from the right, because each right operand is a full
        /// Expression. So "false &amp;&amp; true || true" is read as false &amp;&amp; (true ||
        /// true) and gives FALSE.
        /// </summary>
        private static Symbol Expression()
        {
            Symbol result = Symbol.INVALID;

            if (symbol == Symbol.NOT)
            {
                symbol = GetSymbol();

                // ! applies to the whole rest of the expression, so "!true || true" is read as
                // !(true || true) and gives FALSE.
                result = Expression();
                if (result == Symbol.TRUE)
                    return Symbol.FALSE;

                if (result == Symbol.FALSE)
                {
                    return Symbol.TRUE;
                }
                return Symbol.INVALID;
            }
            if (symbol == Symbol.PSTART)
            {
                symbol = GetSymbol();
                result = Expression();

                // After a parenthesized group the current symbol is still ")", and the GetSymbol
                // call below consumes it.
                if (symbol != Symbol.PEND) return Symbol.INVALID;
            }
            else
            {
                if (symbol != Symbol.TRUE && symbol != Symbol.FALSE)
                    return Symbol.INVALID;

                result = symbol;
            }

            symbol = GetSymbol();
            while (symbol == Symbol.OR || symbol == Symbol.AND)
            {
                if (symbol == Symbol.OR)
                {
                    symbol = GetSymbol();
                    Symbol subResult = Expression();

                    // An invalid right operand makes the whole expression INVALID, which Evaluate
                    // turns into false.
                    if (subResult != Symbol.FALSE && subResult != Symbol.TRUE)
                        return Symbol.INVALID;

                    if (subResult == Symbol.TRUE || result == Symbol.TRUE)
                        result = Symbol.TRUE;
                }
                else
                {
                    symbol = GetSymbol();

                    Symbol subResult = Expression();
                    if (subResult != Symbol.FALSE && subResult != Symbol.TRUE)
                        return Symbol.INVALID;

                    if (subResult == Symbol.TRUE && result == Symbol.TRUE)
                        result = Symbol.TRUE;
                    else
                        result = Symbol.FALSE;
                }
            }
            return result;
        }

        /// <summary>
        /// Skips spaces, returns the next token and advances ix past it. Text in braces counts as
        /// TRUE whatever it contains, so "{x &gt; 1} &amp;&amp; true" gives TRUE; a brace with no
        /// closing } ends the statement.
        /// </summary>
        private static Symbol GetSymbol()
        {
            while (ix < Statement.Length && Statement[ix] == ' ')
                ix++;
            if (ix >= Statement.Length)
                return Symbol.END;

            if (Statement[ix] == '{')
            {
                // matches any condition }
                while (ix < Statement.Length)
                {
                    if (Statement[ix] == '}')
                    {
                        ix++;
                        return Symbol.TRUE;
                    }
                    ix++;
                }

                if (ix >= Statement.Length)
                    return Symbol.END;
            }
            if (Statement[ix] == '(')
            {
                ix++;
                return Symbol.PSTART;
            }
            if (Statement[ix] == ')')
            {
                ix++;
                return Symbol.PEND;
            }
            if (Statement[ix] == '!')
            {
                ix++;
                return Symbol.NOT;
            }
            // Each check compares only the characters that remain, so a short trailing token such
            // as "t" gives INVALID.
            if (string.CompareOrdinal(Statement, ix, "||", 0, 2) == 0)
            {
                ix = ix + 2;
                return Symbol.OR;
            }
            if (string.CompareOrdinal(Statement, ix, "&&", 0, 2) == 0)
            {
                ix = ix + 2;
                return Symbol.AND;
            }
            if (string.CompareOrdinal(Statement, ix, "true", 0, 4) == 0)
            {
                ix = ix + 4;
                return Symbol.TRUE;
            }
            if (string.CompareOrdinal(Statement, ix, "false", 0, 5) == 0)
            {
                ix = ix + 5;
                return Symbol.FALSE;
            }
            // The XML-escaped form of && is also read as AND.
            if (string.CompareOrdinal(Statement, ix, "&amp;&amp;", 0, 10) == 0)
            {
                ix = ix + 10;
                return Symbol.AND;
            }
            return Symbol.INVALID;
        }
    }
}
