using System;
using System.Collections.Generic;
using System.Collections;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Specifies the filter expressions to be used in subscription related to a ViewGroupID
    /// Notice: The IEnumerator implementation is an optimization for later
    /// Notice: The indexer implementation is an optimization for later
    /// </summary>
    public class ExpressionViewGroupIDList : ExpressionList, IEnumerable<ExpressionViewGroupID>
    {
        /// <summary>
        /// Adds a filter expression regarding what product line message type the client wants to receive
        /// </summary>
        /// <param name="value">valie to filter by</param>
        public void AddEqualsTo(Guid value)
        {
            // Always uses equals; the same Guid twice throws from base.Add.
            ExpressionViewGroupID expr = new ExpressionViewGroupID(OperatorNameGuid.equals, new MessageDataItemViewGroupID(value));
            base.Add(expr);
        }

        /// <summary>
        /// Adds a ExpressionViewGroupID to the list
        /// </summary>
        /// <param name="expr">ExpressionViewGroupID to be added</param>
        public void Add(ExpressionViewGroupID expr)
        {
            // Accepts only ExpressionViewGroupID, which keeps the casts valid.
            base.Add(expr);
        }

        /// <summary>
        /// Tries to add expression
        /// </summary>
        /// <param name="key">string containing a possible ExpressionViewGroupID key</param>
        /// <param name="operatorName">string containing a possible OperatorName</param>
        /// <param name="value">string containing a possible datatype Guid value</param>
        /// <returns></returns>
        public override bool TryAddExpression(string key, string operatorName, string value)
        {
            ExpressionViewGroupID expr;
            // Duplicates still throw inside Add rather than returning false.
            if (ExpressionViewGroupID.TryCreateExpression(key, operatorName, value, out expr))
            {
                Add(expr);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes a ExpressionViewGroupID from the list
        /// </summary>
        /// <param name="expr">ExpressionViewGroupID to be removed</param>
        /// <returns>true if successful</returns>
        public bool Remove(ExpressionViewGroupID expr)
        {
            return base.Remove(expr);
        }

        /// <summary>
        /// Indexer usefull for enumeration of the list
        /// </summary>
        /// <param name="index">index to retrieve by</param>
        public new ExpressionViewGroupID this[int index]
        {
            // The cast relies on every entry being an ExpressionViewGroupID.
            get { return (ExpressionViewGroupID)base.ExprList[index]; }
        }

        /// <summary>
        /// Check if a expression exist in list
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="operatorName">operator name</param>
        /// <param name="value">value</param>
        /// <param name="expr">If method returns true, expression will be returned. Otherwise, null.</param>
        /// <returns>true if exist</returns>
        public bool TryGetExpression(string key, string operatorName, string value, out ExpressionViewGroupID expr)
        {
            Expression res;
            // Textual matching that ignores case.
            if (base.TryGetExpression(key, operatorName, value, out res))
            {
                // The cast relies on every entry being an ExpressionViewGroupID.
                expr = (ExpressionViewGroupID)res;
                return true;
            }
            expr = null;
            return false;
        }

        /// <summary>
        /// Check if a ExpressionViewGroupID exist in list
        /// </summary>
        /// <param name="expression">ExpressionViewGroupID to check for</param>
        /// <returns>true if exist</returns>
        public bool Contains(ExpressionDeviceType expression)
        {
            // A reference comparison against the inner list.
            return base.Contains(expression);
        }

        /// <summary>
        /// Custom enumerator allowing MessageDataItem-specific enumeration in loops
        /// </summary>
        /// <returns>IEnumeratoro object specific for MessageDataItemViewGroupID</returns>
        new public IEnumerator<ExpressionViewGroupID> GetEnumerator()
        {
            // Casts each entry during iteration.
            foreach (Expression expr in base.ExprList)
            {
                yield return (ExpressionViewGroupID)expr;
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
