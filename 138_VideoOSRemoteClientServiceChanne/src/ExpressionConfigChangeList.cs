using System;
using System.Collections.Generic;
using System.Collections;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Specifies the filter expressions to be used in subscription for ConfigChange of Services
    /// ConfigChange is enumerated of possible values (like: ConfigItemChanged, ConfigItemAdded, ConfigItemRemoved,...).
    /// See ConfigChangeEnum for possible values.
    /// Notice: The IEnumerator implementation is an optimization for later
    /// Notice: The indexer implementation is an optimization for later
    /// </summary>
    public class ExpressionConfigChangeList : ExpressionList, IEnumerable<ExpressionConfigChange>
    {
        /// <summary>
        /// Adds a filter expression regarding what product line message type the client wants to receive
        /// </summary>
        /// <param name="value">the ConfigChange value to filter by</param>
        public void AddEqualsTo(ConfigChangeEnum value)
        {
            // The operator is always equals; a second call with the same value throws from
            // base.Add.
            ExpressionConfigChange expr = new ExpressionConfigChange(OperatorNameConfigChange.equals, new MessageDataItemConfigChange(value));
            base.Add(expr);
        }

        /// <summary>
        /// Adds a ExpressionConfigChange to the list
        /// </summary>
        /// <param name="expr">ExpressionConfigChange to be added</param>
        public void Add(ExpressionConfigChange expr)
        {
            // Narrows the accepted type so that only config-change expressions enter this list.
            base.Add(expr);
        }

        /// <summary>
        /// Tries to add expression
        /// </summary>
        /// <param name="key">string containing a possible ExpressionConfigChange key</param>
        /// <param name="operatorName">string containing a possible OperatorName</param>
        /// <param name="value">string containing a possible ConfigChangeEnum value</param>
        /// <returns></returns>
        public override bool TryAddExpression(string key, string operatorName, string value)
        {
            ExpressionConfigChange expr;
            // Only a fully valid expression is added; a duplicate still throws from Add instead of
            // returning false.
            if (ExpressionConfigChange.TryCreateExpression(key, operatorName, value, out expr))
            {
                Add(expr);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes a ExpressionConfigChange from the list
        /// </summary>
        /// <param name="expr">ExpressionConfigChange to be removed</param>
        /// <returns>true if successful</returns>
        public bool Remove(ExpressionConfigChange expr)
        {
            return base.Remove(expr);
        }

        /// <summary>
        /// Indexer usefull for enumeration of the list
        /// </summary>
        /// <param name="index">index to retrieve by</param>
        public new ExpressionConfigChange this[int index]
        {
            // The cast holds because every add path on this list accepts only
            // ExpressionConfigChange.
            get { return (ExpressionConfigChange)base.ExprList[index]; }
        }

        /// <summary>
        /// Check if a expression exist in list
        /// </summary>
        /// <param name="key">key </param>
        /// <param name="operatorName">operator name</param>
        /// <param name="value">value</param>
        /// <param name="expr">If method returns true, expression will be returned. Otherwise, null.</param>
        /// <returns>true if exist</returns>
        public bool TryGetExpression(string key, string operatorName, string value, out ExpressionConfigChange expr)
        {
            Expression res;
            // Matching is textual and ignores case; see EqualExpressions.
            if(base.TryGetExpression(key, operatorName, value, out res))
            {
                // The cast relies on the list holding only ExpressionConfigChange.
                expr = (ExpressionConfigChange) res;
                return true;
            }
            expr = null;
            return false;
        }

       /// <summary>
        /// Check if a ExpressionConfigChange exist in list
        /// </summary>
        /// <param name="expression">ExpressionConfigChange to check for</param>
        /// <returns>true if exist</returns>
        public bool Contains(ExpressionConfigChange expression)
        {
            // This is a reference check through List.Contains, not a key/operator/value
            // comparison.
            return base.Contains(expression);
        }

        /// <summary>
        /// Custom enumerator allowing MessageDataItem-specific enumeration in loops
        /// </summary>
        /// <returns>IEnumeratoro object specific for MessageDataItemConfigChange</returns>
        new public IEnumerator<ExpressionConfigChange> GetEnumerator()
        {
            // A cast in the iterator gives typed enumeration; any entry of another type would
            // throw here, during enumeration.
            foreach (Expression expr in base.ExprList)
            {
                yield return (ExpressionConfigChange)expr;
            }
        }

        /// <summary>
        /// Explicit so that a non-generic foreach also yields through the typed iterator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

    }
}
