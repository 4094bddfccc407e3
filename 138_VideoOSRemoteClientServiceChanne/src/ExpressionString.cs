using System;
using VideoOS.SCH.Base;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Specifies the structure of a expression to be used in a subscribe filter. 
    /// This class is related to string-based datatypes.
    /// </summary>
    public class ExpressionString : Expression
    {
        /// <summary>
        /// Unlike the other expression types, key and value are both free strings held by the data
        /// item.
        /// </summary>
        internal ExpressionString(OperatorNameString operatorName, MessageDataItemString dataItem)
            : base(DeHydrateOperatorName(operatorName), dataItem)
        {
        }

        /// <summary>
        /// Parsing ignores case; an undefined name throws.
        /// </summary>
        private static OperatorNameString HydrateOperatorName(string value)
        {
            return (OperatorNameString)Enum.Parse(typeof(OperatorNameString), value, true);
        }

        /// <summary>
        /// The enum name is the stored form.
        /// </summary>
        private static string DeHydrateOperatorName(OperatorNameString value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Retrieves a string array containing the strings allowed as OperatorName when construction a expression of this type
        /// </summary>
        /// <returns>a string array</returns>
        public static string[] GetValidOperatorNames()
        {
            // The exact strings that TryCreateOperatorName accepts.
            return Enum.GetNames(typeof(OperatorNameString));
        }

        /// <summary>
        /// The operator part of the expression i.e. the comparing type operator. 
        /// (Only a operator name matching one of the names returned by GetValidOperatorNames() is allowed)
        /// </summary>
        public new OperatorNameString OperatorName
        {
            // Parses on each read; an invalid base string throws.
            get { return HydrateOperatorName(base.OperatorName); }
            set { base.OperatorName = DeHydrateOperatorName(value); }

        }

        /// <summary>
        /// The data item part of the expression
        /// </summary>
        public new MessageDataItemString DataItem
        {
            // The cast holds because the constructor takes only MessageDataItemString.
            get { return (MessageDataItemString)base.DataItem; }
        }

        /// <summary>
        /// Tries to create a OperatorName (filter expression operator name) from a string
        /// </summary>
        /// <param name="value">a string containing a possible OperatorName value</param>
        /// <param name="operatorName">If a valid OperatorName it contains the resulting OperatorName</param>
        /// <returns>true if createion is succcessful</returns>
        protected static new bool TryCreateOperatorName(string value, out OperatorNameString operatorName)
        {
            // Checking first keeps HydrateOperatorName from throwing.
            if (EnumUtil.IsDefined(typeof(OperatorNameString), value))
            {
                operatorName = HydrateOperatorName(value);
                return true;
            }
            else
            {
                // A placeholder only; ignore it when false is returned.
                operatorName = OperatorNameString.equals;
                return false;
            }
        }

        /// <summary>
        /// Tries to create a ExpressionString from a set of strings.
        /// </summary>
        /// <param name="key">string containing a possible MessageDataItemString key</param>
        /// <param name="operatorName">string containing a possible OperatorName</param>
        /// <param name="value">string containing a possible ConfigChangeEnum value</param>
        /// <param name="expr">If succesful, returns ExpressionString. Otherwise, null.</param>
        /// <returns>true if creation successful</returns>
        public static bool TryCreateExpression(string key, string operatorName, string value, out ExpressionString expr)
        {
            OperatorNameString oper;
            // Only the operator is validated; key and value are taken as given, because any string
            // is allowed for this type.
            if (TryCreateOperatorName(operatorName, out oper))
            {
                // No key check is made, so the expression is always created once the operator
                // parses.
                expr = new ExpressionString(oper, new MessageDataItemString(key, value));
                return true;
            }

            expr = null;
            return false;
        }
    }
}
