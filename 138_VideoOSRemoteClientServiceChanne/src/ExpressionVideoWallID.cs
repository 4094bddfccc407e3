using System;
namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Specifies the structure of a expression to be used in a subscribe filter. 
    /// This class is related to guid-based datatypes.
    /// </summary>
    public class ExpressionVideoWallID : ExpressionGuid
    {
        /// <summary>
        /// The key comes from the MessageDataItemVideoWallID type.
        /// </summary>
        internal ExpressionVideoWallID(OperatorNameGuid operatorName, MessageDataItemVideoWallID dataItem)
            :base(operatorName, dataItem)
        {
        }

        /// <summary>
        /// The data item part of the expression
        /// </summary>
        public new MessageDataItemVideoWallID DataItem
        {
            // The cast holds because the constructor takes only MessageDataItemVideoWallID.
            get { return (MessageDataItemVideoWallID) base.DataItem; }
        }

        /// <summary>
        /// Tries to create a ExpressionVideoWallID from a set of strings
        /// </summary>
        /// <param name="key">string containing a possible MessageDataItemVideoWallID key</param>
        /// <param name="operatorName">string containing a possible OperatorName</param>
        /// <param name="value">string containing a possible datatype Guid value</param>
        /// <param name="expr">If succesful, returns ExpressoinVideoWallID. Otherwise, null.</param>
        /// <returns>true if creation successful</returns>
        public static bool TryCreateExpression(string key, string operatorName, string value, out ExpressionVideoWallID expr)
        {
            OperatorNameGuid oper;
            // Pre-initialised; the value is only used after a successful parse.
            var valEnum = Guid.Empty;
            // The operator must be an OperatorNameGuid name and the value must parse as a Guid.
            if (TryCreateOperatorName(operatorName, out oper) && MessageDataItemGuid.TryCreateValue(value, out valEnum))
            {
                expr = new ExpressionVideoWallID(oper, new MessageDataItemVideoWallID(valEnum));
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
