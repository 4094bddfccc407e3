using System;
namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Specifies the structure of a expression to be used in a subscribe filter. 
    /// This class is related to guid-based datatypes.
    /// </summary>
    public class ExpressionConfigID : ExpressionGuid
    {
        /// <summary>
        /// The key comes from the MessageDataItemConfigID type, not from a caller string.
        /// </summary>
        internal ExpressionConfigID(OperatorNameGuid operatorName, MessageDataItemConfigID dataItem)
            :base(operatorName, dataItem)
        {
        }

        /// <summary>
        /// The data item part of the expression
        /// </summary>
        public new MessageDataItemConfigID DataItem
        {
            // The cast holds because the constructor takes only MessageDataItemConfigID.
            get { return (MessageDataItemConfigID) base.DataItem; }
        }

        /// <summary>
        /// Tries to create a ExpressionConfigID from a set of strings
        /// </summary>
        /// <param name="key">string containing a possible MessageDataItemConfigID key</param>
        /// <param name="operatorName">string containing a possible OperatorName</param>
        /// <param name="value">string containing a possible datatype Guid value</param>
        /// <param name="expr">If succesful, returns ExpressoinConfigID. Otherwise, null.</param>
        /// <returns>true if creation successful</returns>
        public static bool TryCreateExpression(string key, string operatorName, string value, out ExpressionConfigID expr)
        {
            OperatorNameGuid oper;
            Guid valEnum;
            // The value must parse as a Guid and the operator must be an OperatorNameGuid name.
            if (TryCreateOperatorName(operatorName, out oper) && MessageDataItemGuid.TryCreateValue(value, out valEnum))
            {
                expr = new ExpressionConfigID(oper, new MessageDataItemConfigID(valEnum));
                // The key given by the caller must equal the data item's fixed key, ignoring case;
                // otherwise creation fails.
                if (expr.DataItem.Key.Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                // The built expression is dropped so the out parameter is null on failure.
                expr = null;
                return false;
            }

            expr = null;
            return false;
        }
    }
}
