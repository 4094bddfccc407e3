using System;
using System.Collections.Generic;
using System.Collections;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Specifies the filter expressions to be used in a subscription targeting a configid changes of a service. 
    /// ConfigID is an unique identifier for a service installed on an origin server
    /// Notice: The IEnumerator implementation is an optimization for later
    /// Notice: The indexer implementation is an optimization for later
    /// </summary>
    public class ExpressionConfigIDList : ExpressionList, IEnumerable<ExpressionConfigID>
    {
        /// <summary>
        /// Adds a filter expression regarding what product line message type the client wants to receive
        /// </summary>
        /// <param name="value">valie to filter by</param>
        public void AddEqualsTo(Guid value)
        {
            // Always uses equals; adding the same Guid twice throws from base.Add.
            ExpressionConfigID expr = new ExpressionConfigID(OperatorNameGuid.equals, new MessageDataItemConfigID(value));
            base.Add(expr);
        }

        /// <summary>
        /// Adds a ExpressionConfigID to the list
        /// </summary>
        /// <param name="expr">ExpressionConfigID to be added</param>
        public void Add(ExpressionConfigID expr)
        {
            // Accepts only ExpressionConfigID, which keeps the casts in this list valid.
            base.Add(expr);
        }

        /// <summary>
        /// Tries to add expression
        /// </summary>
        /// <param name="key">string containing a possible ExpressionConfigID key</param>
        /// <param name="operatorName">string containing a possible OperatorName</param>
        /// <param name="value">string containing a possible datatype Guid value</param>
        /// <returns></returns>
        public override bool TryAddExpression(string key, string operatorName, string value)
        {
            ExpressionConfigID expr;
            // A duplicate expression still throws inside Add rather than making this return false.
            if (ExpressionConfigID.TryCreateExpression(key, operatorName, value, out expr))
            {
                Add(expr);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes a ExpressionConfigID from the list
        /// </summary>
        /// <param name="expr">ExpressionConfigID to be removed</param>
        /// <returns>true if successful</returns>
        public bool Remove(ExpressionConfigID expr)
        {
            return base.Remove(expr);
        }

        /// <summary>
        /// Indexer usefull for enumeration of the list
        /// </summary>
        /// <param name="index">index to retrieve by</param>
        public new ExpressionConfigID this[int index]
        {
            // The cast relies on every entry being an ExpressionConfigID.
            get { return (ExpressionConfigID)base.ExprList[index];}
        }

        /// <summary>
        /// Check if a expression exist in list
        /// </summary>
        /// <param name="key">key </param>
        /// <param name="operatorName">operator name</param>
        /// <param name="value">value</param>
        /// <param name="expr">If method returns true, expression will be returned. Otherwise, null.</param>
        /// <returns>true if exist</returns>
        public bool TryGetExpression(string key, string operatorName, string value, out ExpressionConfigID expr)
        {
            Expression res;
            // Text matching ignores case, so Guid strings in upper or lower case match.
            if (base.TryGetExpression(key, operatorName, value, out res))
            {
                // The cast relies on every entry being an ExpressionConfigID.
                expr = (ExpressionConfigID)res;
                return true;
            }
            expr = null;
            return false;
        }

        /// <summary>
        /// Check if a ExpressionConfigID exist in list
        /// </summary>
        /// <param name="expression">ExpressionConfigID to check for</param>
        /// <returns>true if exist</returns>
        public bool Contains(ExpressionDeviceType expression)
        {
            // A reference comparison against the inner list.
            return base.Contains(expression);
        }

        /// <summary>
        /// Custom enumerator allowing MessageDataItem-specific enumeration in loops
        /// </summary>
        /// <returns>IEnumeratoro object specific for MessageDataItemConfigID</returns>
        public new IEnumerator<ExpressionConfigID> GetEnumerator()
        {
            // Yields each entry cast to the item type; the cast throws if an entry has another
            // type.
            foreach (Expression expr in base.ExprList)
            {
                yield return (ExpressionConfigID)expr;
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
