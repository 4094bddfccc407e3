using System;
using System.Collections.Generic;
using System.Collections;
using VideoOS.SCH.Base;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Specifies the filter expressions to be used in subscription related to the Custom Data item mechanism
    /// Notice: The IEnumerator implementation is an optimization for later
    /// Notice: The indexer implementation is an optimization for later
    /// </summary>
    public class ExpressionStringList : ExpressionList, IEnumerable<ExpressionString>
    {
        /// <summary>
        /// Adds a filter expression regarding what product line message type the client wants to receive,using strings
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="operatorName">valie to filter by</param>
        /// <param name="value">value</param>
        public void Add(string key, OperatorNameString operatorName, string value)
        {
            // Any key/value pair is accepted; a triple already present, ignoring case, throws from
            // base.Add.
            ExpressionString expr = new ExpressionString(operatorName, new MessageDataItemString(key, value));
            base.Add(expr);
        }

        /// <summary>
        /// Adds a ExpressionString to the list
        /// </summary>
        /// <param name="expr">ExpressionString to be added</param>
        public void Add(ExpressionString expr)
        {
            // Accepts only ExpressionString, which keeps the casts valid.
            base.Add(expr);
        }

        /// <summary>
        /// Tries to add expression
        /// </summary>
        /// <param name="key">string containing a possible ExpressionString key</param>
        /// <param name="operatorName">string containing a possible OperatorName</param>
        /// <param name="value">string containing a possible datatype Guid value</param>
        /// <returns></returns>
        public override bool TryAddExpression(string key, string operatorName, string value)
        {
            ExpressionString expr;
            // Fails only on an unknown operator; a duplicate still throws inside Add.
            if (ExpressionString.TryCreateExpression(key, operatorName, value, out expr))
            {
                Add(expr);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes a ExpressionString from the list
        /// </summary>
        /// <param name="expr">ExpressionString to be removed</param>
        /// <returns>true if successful</returns>
        public bool Remove(ExpressionString expr)
        {
            return base.Remove(expr);
        }

        /// <summary>
        /// Indexer usefull for enumeration of the list
        /// </summary>
        /// <param name="index">index to retrieve by</param>
        new public ExpressionString this[int index]
        {
            // Goes through the virtual base indexer, so an override of that indexer would affect
            // this one as well.
            get { return (ExpressionString)base[index]; }
        }

        /// <summary>
        /// Check if a expression exist in list
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="operatorName">operator name</param>
        /// <param name="value">value</param>
        /// <param name="expr">If method returns true, expression will be returned. Otherwise, null.</param>
        /// <returns>true if exist</returns>
        public bool TryGetExpression(string key, string operatorName, string value, out ExpressionString expr)
        {
            Expression res;
            // All three strings are compared ignoring case.
            if (base.TryGetExpression(key, operatorName, value, out res))
            {
                // The cast relies on every entry being an ExpressionString.
                expr = (ExpressionString) res;
                return true;
            }
            expr = null;
            return false;
        }

        /// <summary>
        /// Check if a ExpressionString exist in list
        /// </summary>
        /// <param name="expression">ExpressionString to check for</param>
        /// <returns>true if exist</returns>
        public bool Contains(ExpressionString expression)
        {
            // A reference comparison, not a text comparison.
            return base.Contains(expression);
        }

        /// <summary>
        /// Custom enumerator allowing MessageDataItem-specific enumeration in loops
        /// </summary>
        /// <returns>IEnumeratoro object specific for MessageDataItemString</returns>
        new public IEnumerator<ExpressionString> GetEnumerator()
        {
            // Casts each entry during iteration.
            foreach (Expression expr in base.ExprList)
            {
                yield return (ExpressionString)expr;
            }
        }

        /// <summary>
        /// Routes non-generic enumeration through the typed iterator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

    }
}
