using System;
using System.Collections.Generic;
using System.Collections;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// Specifies the filter expressions to be used in subscription for device types. 
    /// Notice: The IEnumerator implementation is an optimization for later
    /// Notice: The indexer implementation is an optimization for later
    /// </summary>
    public class ExpressionDeviceTypeList : ExpressionList, IEnumerable<ExpressionDeviceType>
    {
        /// <summary>
        /// Adds a filter expression regarding what product line message type the client wants to receive
        /// </summary>
        /// <param name="value">value to filter by</param>
        public void AddEqualsTo(DeviceTypeEnum value)
        {
            // Always uses equals; a repeated value throws from base.Add.
            ExpressionDeviceType expr = new ExpressionDeviceType(OperatorNameDeviceType.equals, new MessageDataItemDeviceType(value));
            base.Add(expr);
        }

        /// <summary>
        /// Adds a ExpressionDeviceType to the list
        /// </summary>
        /// <param name="expr">ExpressionDeviceType to be added</param>
        public void Add(ExpressionDeviceType expr)
        {
            base.Add(expr);
        }

        /// <summary>
        /// Tries to add expression
        /// </summary>
        /// <param name="key">string containing a possible ExpressionDeviceType key</param>
        /// <param name="operatorName">string containing a possible OperatorName</param>
        /// <param name="value">string containing a possible DeviceTypeEnum value</param>
        /// <returns></returns>
        public override bool TryAddExpression(string key, string operatorName, string value)
        {
            ExpressionDeviceType expr;
            // Only a fully valid expression is added; duplicates still throw inside Add.
            if (ExpressionDeviceType.TryCreateExpression(key, operatorName, value, out expr))
            {
                Add(expr);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes a ExpressionDeviceType from the list
        /// </summary>
        /// <param name="expr">ExpressionDeviceType to be removed</param>
        /// <returns>true if successful</returns>
        public bool Remove(ExpressionDeviceType expr)
        {
            return base.Remove(expr);
        }

        /// <summary>
        /// Indexer usefull for enumeration of the list
        /// </summary>
        /// <param name="index">index to retrieve by</param>
        public new ExpressionDeviceType this[int index]
        {
            // The cast relies on every entry being an ExpressionDeviceType.
            get { return (ExpressionDeviceType)base.ExprList[index]; }
        }

        /// <summary>
        /// Check if a expression exist in list
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="operatorName">operator name</param>
        /// <param name="value">value</param>
        /// <param name="expr">If method returns true, expression will be returned. Otherwise, null.</param>
        /// <returns>true if exist</returns>
        public bool TryGetExpression(string key, string operatorName, string value, out ExpressionDeviceType expr)
        {
            Expression res;
            // Text matching ignores case across key, operator and value.
            if (base.TryGetExpression(key, operatorName, value, out res))
            {
                // The cast relies on every entry being an ExpressionDeviceType.
                expr = (ExpressionDeviceType)res;
                return true;
            }
            expr = null;
            return false;
        }

        /// <summary>
        /// Check if a ExpressionDeviceType exist in list
        /// </summary>
        /// <param name="expression">ExpressionDeviceType to check for</param>
        /// <returns>true if exist</returns>
        public bool Contains(ExpressionDeviceType expression)
        {
            // A reference comparison, not a text comparison.
            return base.Contains(expression);
        }

        /// <summary>
        /// Custom enumerator allowing MessageDataItem-specific enumeration in loops
        /// </summary>
        /// <returns>IEnumeratoro object specific for MessageDataItemDeviceType</returns>
        new public IEnumerator<ExpressionDeviceType> GetEnumerator()
        {
            // Casts each entry during iteration; an entry of another type throws at that point.
            foreach (Expression expr in base.ExprList)
            {
                yield return (ExpressionDeviceType)expr;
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
