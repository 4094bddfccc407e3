using System;
using VideoOS.SCH.Base;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Abstract base class for expressions to be used in a subscribe filter that relates to ID´s . 
    /// The MessageDataItem object for this expression is of the MessageDataItemGuid type
    /// </summary>
    public abstract class ExpressionGuid : Expression
    {
        /// <summary>
        /// Shared by all Guid-keyed expressions. The operator name is stored as text and the data
        /// item as given.
        /// </summary>
        internal ExpressionGuid(OperatorNameGuid operatorName, MessageDataItemGuid dataItem)
            : base(DeHydrateOperatorName(operatorName), dataItem)
        {
        }

        /// <summary>
        /// Parsing ignores case; an unknown name throws.
        /// </summary>
        private static OperatorNameGuid HydrateOperatorName(string value)
        {
            return (OperatorNameGuid)Enum.Parse(typeof(OperatorNameGuid), value, true);
        }

        /// <summary>
        /// The enum name is the stored string form.
        /// </summary>
        private static string DeHydrateOperatorName(OperatorNameGuid value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Retrieves a string array containing the strings allowed as OperatorName when construction a expression of this type
        /// </summary>
        /// <returns>a string array</returns>
        public static string[] GetValidOperatorNames()
        {
            // The operator set shared by every Guid-based expression type.
            return Enum.GetNames(typeof(OperatorNameGuid));
        }

        /// <summary>
        /// The operator part of the expression i.e. the comparing type operator. 
        /// (Only a operator name matching one of the names returned by GetValidOperatorNames() is allowed)
        /// </summary>
        public new OperatorNameGuid OperatorName
        {
            // Parses the base string on each read; it throws if the string is not an
            // OperatorNameGuid name.
            get { return HydrateOperatorName(base.OperatorName); }
            set { base.OperatorName = DeHydrateOperatorName(value); }

        }

        /// <summary>
        /// The data item part of the expression that containg the expression value
        /// </summary>
        public new MessageDataItemGuid DataItem
        {
            // The cast holds because the constructor only accepts MessageDataItemGuid.
            get { return (MessageDataItemGuid)base.DataItem; }
        }

        /// <summary>
        /// Tries to find an OperatorNameGuid enum value by name
        /// </summary>
        /// <param name="value">name of operator</param>
        /// <param name="operatorName">If valid, the enum value of the operator name. Otherwise, OperatorNameGuid.equals.</param>
        /// <returns>true if operator name exist</returns>
        protected static new bool TryCreateOperatorName(string value, out OperatorNameGuid operatorName)
        {
            // Checking first means HydrateOperatorName cannot throw for this input.
            if (EnumUtil.IsDefined(typeof(OperatorNameGuid), value))
            {
                operatorName = HydrateOperatorName(value);
                return true;
            }

            // A placeholder that is only meaningful when true is returned.
            operatorName = OperatorNameGuid.equals;
            return false;
        }
    }
}
