using System;
using System.Collections.Generic;
using System.Collections;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Specifies the filter expressions to be used in subscription related to a ParentGroupID
    /// Notice: The IEnumerator implementation is an optimization for later
    /// Notice: The indexer implementation is an optimization for later
    /// </summary>
    public class ExpressionParentGroupIDList : ExpressionList, IEnumerable<ExpressionParentGroupID>
    {
        /// <summary>
        /// Adds a filter expression regarding what product line message type the client wants to receive
        /// </summary>
        /// <param name="value">valie to filter by</param>
        public void AddEqualsTo(Guid value)
        {
            // Always uses equals; the same Guid twice throws from base.Add.
            ExpressionParentGroupID expr = new ExpressionParentGroupID(OperatorNameGuid.equals, new MessageDataItemParentGroupID(value));
            base.Add(expr);
        }

        /// <summary>
        /// Adds a ExpressionParentGroupID to the list
        /// </summary>
        /// <param name="expr">ExpressionParentGroupID to be added</param>
        public void Add(ExpressionParentGroupID expr)
        {
            // Accepts only ExpressionParentGroupID, which keeps the casts valid.
            base.Add(expr);
        }

        /// <summary>
        /// Tries to add expression
        /// </summary>
        /// <param name="key">string containing a possible ExpressionParentGroupID key</param>
        /// <param name="operatorName">string containing a possible OperatorName</param>
        /// <param name="value">string containing a possible datatype Guid value</param>
        /// <returns></returns>
        public override bool TryAddExpression(string key, string operatorName, string value)
        {
            ExpressionParentGroupID expr;
            // Duplicates still throw inside Add rather than returning false.
            if (ExpressionParentGroupID.TryCreateExpression(key, operatorName, value, out expr))
            {
                Add(expr);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes a ExpressionParentGroupID from the list
        /// </summary>
        /// <param name="expr">ExpressionParentGroupID to be removed</param>
        /// <returns>true if successful</returns>
        public bool Remove(ExpressionParentGroupID expr)
        {
            return base.Remove(expr);
        }

        /// <summary>
        /// Indexer usefull for enumeration of the list
        /// </summary>
        /// <param name="index">index to retrieve by</param>
        public new ExpressionParentGroupID this[int index]
        {
            // The cast relies on every entry being an ExpressionParentGroupID.
            get { return (ExpressionParentGroupID)base.ExprList[index]; }
        }

        /// <summary>
        /// Check if a expression exist in list
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="operatorName">operator name</param>
        /// <param name="value">value</param>
        /// <param name="expr">If method returns true, expression will be returned. Otherwise, null.</param>
        /// <returns>true if exist</returns>
        public bool TryGetExpression(string key, string operatorName, string value, out ExpressionParentGroupID expr)
        {
            Expression res;
            // Textual matching that ignores case.
            if (base.TryGetExpression(key, operatorName, value, out res))
            {
                // The cast relies on every entry being an ExpressionParentGroupID.
                expr = (ExpressionParentGroupID)res;
                return true;
            }
            expr = null;
            return false;
        }

        /// <summary>
        /// Check if a ExpressionParentGroupID exist in list
        /// </summary>
        /// <param name="expression">ExpressionParentGroupID to check for</param>
        /// <returns>true if exist</returns>
        public bool Contains(ExpressionDeviceType expression)
        {
            // A reference comparison against the inner list.
            return base.Contains(expression);
        }

        /// <summary>
        /// Custom enumerator allowing MessageDataItem-specific enumeration in loops
        /// </summary>
        /// <returns>IEnumeratoro object specific for MessageDataItemParentGroupID</returns>
        new public IEnumerator<ExpressionParentGroupID> GetEnumerator()
        {
            // Casts per entry during iteration.
            foreach (Expression expr in base.ExprList)
            {
                yield return (ExpressionParentGroupID)expr;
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
