using System;
using System.Collections.Generic;
using System.Collections;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Specifies the filter expressions to be used in subscription related to a ViewID
    /// Notice: The IEnumerator implementation is an optimization for later
    /// Notice: The indexer implementation is an optimization for later
    /// </summary>
    public class ExpressionViewIDList : ExpressionList, IEnumerable<ExpressionViewID>
    {
        /// <summary>
        /// Adds a filter expression regarding what product line message type the client wants to receive
        /// </summary>
        /// <param name="value">valie to filter by</param>
        public void AddEqualsTo(Guid value)
        {
            // Always uses equals; the same Guid twice throws from base.Add.
            ExpressionViewID expr = new ExpressionViewID(OperatorNameGuid.equals, new MessageDataItemViewID(value));
            base.Add(expr);
        }

        /// <summary>
        /// Adds a ExpressionViewID to the list
        /// </summary>
        /// <param name="expr">ExpressionViewID to be added</param>
        public void Add(ExpressionViewID expr)
        {
            // Accepts only ExpressionViewID, which keeps the casts valid.
            base.Add(expr);
        }

        /// <summary>
        /// Tries to add expression
        /// </summary>
        /// <param name="key">string containing a possible ExpressionViewID key</param>
        /// <param name="operatorName">string containing a possible OperatorName</param>
        /// <param name="value">string containing a possible datatype Guid value</param>
        /// <returns></returns>
        public override bool TryAddExpression(string key, string operatorName, string value)
        {
            ExpressionViewID expr;
            // Duplicates still throw inside Add rather than returning false.
            if (ExpressionViewID.TryCreateExpression(key, operatorName, value, out expr))
            {
                Add(expr);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes a ExpressionViewID from the list
        /// </summary>
        /// <param name="expr">ExpressionViewID to be removed</param>
        /// <returns>true if successful</returns>
        public bool Remove(ExpressionViewID expr)
        {
            return base.Remove(expr);
        }

        /// <summary>
        /// Indexer usefull for enumeration of the list
        /// </summary>
        /// <param name="index">index to retrieve by</param>
        public new ExpressionViewID this[int index]
        {
            // The cast relies on every entry being an ExpressionViewID.
            get { return (ExpressionViewID)base.ExprList[index]; }
        }

        /// <summary>
        /// Check if a expression exist in list
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="operatorName">operator name</param>
        /// <param name="value">value</param>
        /// <param name="expr">If method returns true, expression will be returned. Otherwise, null.</param>
        /// <returns>true if exist</returns>
        public bool TryGetExpression(string key, string operatorName, string value, out ExpressionViewID expr)
        {
            Expression res;
            // Textual matching that ignores case.
            if (base.TryGetExpression(key, operatorName, value, out res))
            {
                // The cast relies on every entry being an ExpressionViewID.
                expr = (ExpressionViewID)res;
                return true;
            }
            expr = null;
            return false;
        }

        /// <summary>
        /// Check if a ExpressionViewID exist in list
        /// </summary>
        /// <param name="expression">ExpressionViewID to check for</param>
        /// <returns>true if exist</returns>
        public bool Contains(ExpressionDeviceType expression)
        {
            // A reference comparison against the inner list.
            return base.Contains(expression);
        }

        /// <summary>
        /// Custom enumerator allowing MessageDataItem-specific enumeration in loops
        /// </summary>
        /// <returns>IEnumeratoro object specific for MessageDataItemViewID</returns>
        new public IEnumerator<ExpressionViewID> GetEnumerator()
        {
            // Casts each entry during iteration.
            foreach (Expression expr in base.ExprList)
            {
                yield return (ExpressionViewID)expr;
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
