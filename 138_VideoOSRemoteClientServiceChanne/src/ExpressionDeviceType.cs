using System;
using VideoOS.SCH.Base;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Specifies the structure of a expression to be used in a subscribe filter. 
    /// This class is related to device types.
    /// </summary>
    public class ExpressionDeviceType : Expression
    {
        /// <summary>
        /// The operator is stored as its enum name so that the base list compares it as text.
        /// </summary>
        internal ExpressionDeviceType(OperatorNameDeviceType operatorName, MessageDataItemDeviceType dataItem)
            : base(DeHydrateOperatorName(operatorName), dataItem)
        {
        }

        /// <summary>
        /// Parsing ignores case; an undefined name throws.
        /// </summary>
        private static OperatorNameDeviceType HydrateOperatorName(string value)
        {
            return (OperatorNameDeviceType)Enum.Parse(typeof(OperatorNameDeviceType), value, true);
        }

        /// <summary>
        /// The enum name is the stored form.
        /// </summary>
        private static string DeHydrateOperatorName(OperatorNameDeviceType value)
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
            return Enum.GetNames(typeof(OperatorNameDeviceType));
        }

        /// <summary>
        /// The operator part of the expression i.e. the comparing type operator. 
        /// (Only a operator name matching one of the names returned by GetValidOperatorNames() is allowed)
        /// </summary>
        public new OperatorNameDeviceType OperatorName
        {
            // Parses on each read; a base string that is not an OperatorNameDeviceType name
            // throws.
            get { return HydrateOperatorName(base.OperatorName); }
            set { base.OperatorName = DeHydrateOperatorName(value); }

        }

        /// <summary>
        /// The data item part of the expression
        /// </summary>
        public new MessageDataItemDeviceType DataItem
        {
            // The cast holds because the constructor takes only MessageDataItemDeviceType.
            get { return (MessageDataItemDeviceType)base.DataItem; }
        }

        /// <summary>
        /// Tries to create a OperatorName (filter expression operator name) from a string
        /// </summary>
        /// <param name="value">a string containing a possible OperatorName value</param>
        /// <param name="operatorName">If a valid OperatorName it contains the resulting OperatorName</param>
        /// <returns>true if createion is succcessful</returns>
        protected static new bool TryCreateOperatorName(string value, out OperatorNameDeviceType operatorName)
        {
            // Checking first keeps HydrateOperatorName from throwing.
            if (EnumUtil.IsDefined(typeof(OperatorNameDeviceType), value))
            {
                operatorName = HydrateOperatorName(value);
                return true;
            }
            else
            {
                // A placeholder only; ignore it when false is returned.
                operatorName = OperatorNameDeviceType.equals;
                return false;
            }
        }

        /// <summary>
        /// Tries to create a ExpressionDeviceType from a set of strings.
        /// </summary>
        /// <param name="key">string containing a possible MessageDataItemDeviceType key</param>
        /// <param name="operatorName">string containing a possible OperatorName</param>
        /// <param name="value">string containing a possible ConfigChangeEnum value</param>
        /// <param name="expr">If succesful, returns ExpressionDeviceType. Otherwise null.</param>
        /// <returns>true if creation successful</returns>
        public static bool TryCreateExpression(string key, string operatorName, string value, out ExpressionDeviceType expr)
        {
            expr = null;
            OperatorNameDeviceType oper;
            DeviceTypeEnum valEnum;
            // Both the operator and a DeviceTypeEnum value must parse before anything is built.
            if (TryCreateOperatorName(operatorName, out oper) && MessageDataItemDeviceType.TryCreateValue(value, out valEnum))
            {
                expr = new ExpressionDeviceType(oper, new MessageDataItemDeviceType(valEnum));
                // The caller's key is only checked against the type's fixed key, ignoring case.
                if (expr.DataItem.Key.Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                // A key mismatch leaves the out parameter null.
                expr = null;
                return false;
            }

            expr = null;
            return false;
        }

    }
}
