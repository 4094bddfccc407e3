namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Abstract base class for expressions to be used in a subscribe filter.
    /// An expression consists of an operator name and a data item holding key and value.
    /// </summary>
    public abstract class Expression
    {
        /// <summary>
        /// The operator part of the expression i.e. the comparing type operator.
        /// </summary>
        public string OperatorName { get; set; }

        /// <summary>
        /// The data item part of the expression containing key and value
        /// </summary>
        public MessageDataItem DataItem { get; private set; }

        /// <summary>
        /// Base constructor for expressions
        /// </summary>
        /// <param name="operatorName">the operator name of the expression</param>
        /// <param name="dataItem">the data item of the expression</param>
        public Expression(string operatorName, MessageDataItem dataItem)
        {
            // The operator is stored as a plain string so the base list can compare expressions of
            // any subtype by text.
            OperatorName = operatorName;
            // The data item is set only here; subclasses expose it again through a typed property
            // that casts this value.
            DataItem = dataItem;
        }
    }
}
