using System;
namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Specifies the structure of a expression to be used in a subscribe filter. 
    /// This class is related to guid-based datatypes.
    /// </summary>
    public class ExpressionParentGroupID : ExpressionGuid
    {
        /// <summary>
        /// The key comes from the MessageDataItemParentGroupID type.
        /// </summary>
        internal ExpressionParentGroupID(OperatorNameGuid operatorName, MessageDataItemParentGroupID dataItem)
            :base(operatorName, dataItem)
        {
        }

        /// <summary>
        /// The data item part of the expression
        /// </summary>
        public new MessageDataItemParentGroupID DataItem
        {
            // The cast holds because the constructor takes only MessageDataItemParentGroupID.
            get { return (MessageDataItemParentGroupID) base.DataItem; }
        }

        /// <summary>
        /// Tries to create a ExpressionParentGroupID from a set of strings
        /// </summary>
        /// <param name="key">string containing a possible MessageDataItemParentGroupID key</param>
        /// <param name="operatorName">string containing a possible OperatorName</param>
        /// <param name="value">string containing a possible datatype Guid value</param>
        /// <param name="expr">If succesful, returns ExpressoinParentGroupID. Otherwise, null.</param>
        /// <returns>true if creation successful</returns>
        public static bool TryCreateExpression(string key, string operatorName, string value, out ExpressionParentGroupID expr)
        {
            OperatorNameGuid oper;
            // Initialised because an out argument is assigned by the callee anyway; the value is
            // only used after a successful parse.
            var valEnum = Guid.Empty;
            // The operator must be an OperatorNameGuid name and the value must parse as a Guid.
            if (TryCreateOperatorName(operatorName, out oper) && MessageDataItemGuid.TryCreateValue(value, out valEnum))
            {
                expr = new ExpressionParentGroupID(oper, new MessageDataItemParentGroupID(valEnum));
                // The caller's key must equal the fixed key, ignoring case.
                if (expr.DataItem.Key.Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                // The out parameter is null on every false return.
                expr = null;
                return false;
            }

            expr = null;
            return false;
        }
    }
}
