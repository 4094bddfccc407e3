using System;
using VideoOS.SCH.Base;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Specifies the structure of a expression to be used in a subscribe filter.
    /// </summary>
    public class ExpressionConfigChange : Expression
    {
        /// <summary>
        /// The enum operator is turned into its name before it reaches the base, so the base
        /// OperatorName always holds a valid enum name.
        /// </summary>
        internal ExpressionConfigChange(OperatorNameConfigChange operatorName, MessageDataItemConfigChange dataItem)
            : base(DeHydrateOperatorName(operatorName), dataItem)
        {
        }

        /// <summary>
        /// Parses without regard to case, so "EQUALS" and "equals" give the same operator. A name
        /// that is not defined throws.
        /// </summary>
        private static OperatorNameConfigChange HydrateOperatorName(string value)
        {
            return (OperatorNameConfigChange)Enum.Parse(typeof(OperatorNameConfigChange), value, true);
        }
        
        /// <summary>
        /// The enum name is the stored form; HydrateOperatorName reverses it.
        /// </summary>
        private static string DeHydrateOperatorName(OperatorNameConfigChange value)
        {
            return value.ToString();
        }
        
        /// <summary>
        /// Retrieves a string array containing the strings allowed as OperatorName when construction a expression of this type
        /// </summary>
        /// <returns>a string array</returns>
        public static string[] GetValidOperatorNames()
        {
            // These names are exactly the strings that TryCreateOperatorName accepts.
            return Enum.GetNames(typeof(OperatorNameConfigChange));
        }

        /// <summary>
        /// The operator part of the expression i.e. the comparing type operator. 
        /// (Only a operator name matching one of the names returned by GetValidOperatorNames() is allowed)
        /// </summary>
        public new OperatorNameConfigChange OperatorName
        {
            // Parses the stored string on each read, so a value set through the base string
            // property must be a valid enum name or this getter throws.
            get { return HydrateOperatorName(base.OperatorName); }
            set { base.OperatorName = DeHydrateOperatorName(value); }

        }

        /// <summary>
        /// The data item part of the expression
        /// </summary>
        public new MessageDataItemConfigChange DataItem
        {
            // The cast holds because the only constructor accepts a MessageDataItemConfigChange.
            get { return (MessageDataItemConfigChange)base.DataItem; }
        }

        /// <summary>
        /// Tries to create a OperatorName (filter expression operator name) from a string
        /// </summary>
        /// <param name="value">a string containing a possible OperatorName value</param>
        /// <param name="operatorName">If a valid OperatorName it contains the resulting OperatorName</param>
        /// <returns>true if createion is succcessful</returns>
        protected static new bool TryCreateOperatorName(string value, out OperatorNameConfigChange operatorName)
        {
            // Checks first so that HydrateOperatorName is only called with a defined name and
            // cannot throw here.
            if (EnumUtil.IsDefined(typeof(OperatorNameConfigChange), value))
            {
                operatorName = HydrateOperatorName(value);
                return true;
            }
            else
            {
                // The out value must be assigned even on failure; equals is a placeholder that
                // callers must ignore when false is returned.
                operatorName = OperatorNameConfigChange.equals;
                return false;
            }
        }

        /// <summary>
        /// Tries to create a ExpressionConfgiChange from a set of strings.
        /// </summary>
        /// <param name="key">string containing a possible MessageDataItemConfigChange key</param>
        /// <param name="operatorName">string containing a possible OperatorName</param>
        /// <param name="value">string containing a possible ConfigChangeEnum value</param>
        /// <param name="expr">If succesful, returns expressionconfigchange. Otherwise null.</param>
        /// <returns>true if creation successful</returns>
        public static bool TryCreateExpression(string key, string operatorName, string value, out ExpressionConfigChange expr)
        {
            expr = null;
            OperatorNameConfigChange oper;
            ConfigChangeEnum valEnum;
            // The operator and the value must both parse; if either fails, no expression is built.
            if (TryCreateOperatorName(operatorName, out oper) && MessageDataItemConfigChange.TryCreateValue(value, out valEnum))
            {
                expr = new ExpressionConfigChange(oper, new MessageDataItemConfigChange(valEnum));
                // The key is fixed by the data item type, so the caller's key is only checked
                // against it, ignoring case, and is never stored.
                if (expr.DataItem.Key.Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                // A key mismatch discards the expression that was just built, so the out parameter
                // is null on every false return.
                expr = null;
                return false;
            }

            expr = null;
            return false;
        }
    }
}
