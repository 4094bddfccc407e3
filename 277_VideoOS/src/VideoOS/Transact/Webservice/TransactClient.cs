using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace VideoOS.Transact.Webservice
{
    [DataContract]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    public class WSTransactSource : object, IExtensibleDataObject
    {
        private ExtensionDataObject extensionDataField;
        private int DaysToKeepTransactionsField;
        private System.Guid IdField;
        private string NameField;

        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataField; }
            set { extensionDataField = value; }
        }

        [DataMember]
        public int DaysToKeepTransactions
        {
            get { return DaysToKeepTransactionsField; }
            set { DaysToKeepTransactionsField = value; }
        }

        [DataMember]
        public System.Guid Id
        {
            get { return IdField; }
            set { IdField = value; }
        }

        [DataMember]
        public string Name
        {
            get { return NameField; }
            set { NameField = value; }
        }
    }

    [DataContract]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    public class WSTransactLine : object, IExtensibleDataObject
    {

        private ExtensionDataObject extensionDataField;
        private int LineIdField;
        private int LineNumberField;
        private string TextField;
        private System.DateTime TimeStampField;
        private int TransactionIdField;

        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataField; }
            set { extensionDataField = value; }
        }

        [DataMember]
        public int LineId
        {
            get { return LineIdField; }
            set { LineIdField = value; }
        }

        [DataMember]
        public int LineNumber
        {
            get { return LineNumberField; }
            set { LineNumberField = value; }
        }

        [DataMember]
        public string Text
        {
            get { return TextField; }
            set { TextField = value; }
        }

        [DataMember]
        public System.DateTime TimeStamp
        {
            get { return TimeStampField; }
            set { TimeStampField = value; }
        }

        [DataMember]
        public int TransactionId
        {
            get { return TransactionIdField; }
            set { TransactionIdField = value; }
        }
    }

    [DataContract]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    public class WSTransactFault : object, IExtensibleDataObject
    {

        private ExtensionDataObject extensionDataField;
        private string DataField;
        private WSTransactFaultState StateField;

        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataField; }
            set { extensionDataField = value; }
        }

        [DataMember]
        public string Data
        {
            get { return DataField; }
            set { DataField = value; }
        }

        [DataMember]
        public WSTransactFaultState State
        {
            get { return StateField; }
            set { StateField = value; }
        }

    }
}
