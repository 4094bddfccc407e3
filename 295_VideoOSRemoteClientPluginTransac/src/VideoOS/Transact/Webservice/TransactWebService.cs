using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Runtime.Serialization;
using VideoOS.Transact.Webservice;


namespace VideoOS.Transact.Webservice
{
    [GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [DataContractAttribute]
    public partial class WSTransactSource : IExtensibleDataObject
    {

        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private int DaysToKeepTransactionsField;

        private System.Guid IdField;

        private string NameField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMemberAttribute()]
        public int DaysToKeepTransactions
        {
            get
            {
                return this.DaysToKeepTransactionsField;
            }
            set
            {
                this.DaysToKeepTransactionsField = value;
            }
        }

        [DataMemberAttribute()]
        public System.Guid Id
        {
            get
            {
                return this.IdField;
            }
            set
            {
                this.IdField = value;
            }
        }

        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }
    }

    [GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [DataContractAttribute()]
    public partial class WSTransactLine : IExtensibleDataObject
    {

        private ExtensionDataObject extensionDataField;

        private int LineIdField;

        private int LineNumberField;

        private string TextField;

        private System.DateTime TimeStampField;

        private int TransactionIdField;

        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMemberAttribute()]
        public int LineId
        {
            get
            {
                return this.LineIdField;
            }
            set
            {
                this.LineIdField = value;
            }
        }

        [DataMemberAttribute()]
        public int LineNumber
        {
            get
            {
                return this.LineNumberField;
            }
            set
            {
                this.LineNumberField = value;
            }
        }

        [DataMemberAttribute()]
        public string Text
        {
            get
            {
                return this.TextField;
            }
            set
            {
                this.TextField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime TimeStamp
        {
            get
            {
                return this.TimeStampField;
            }
            set
            {
                this.TimeStampField = value;
            }
        }

        [DataMemberAttribute()]
        public int TransactionId
        {
            get
            {
                return this.TransactionIdField;
            }
            set
            {
                this.TransactionIdField = value;
            }
        }
    }

    [GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [DataContractAttribute()]
    public partial class WSTransactFault : IExtensibleDataObject
    {

        private ExtensionDataObject extensionDataField;

        private string DataField;

        private WSTransactFaultState StateField;

        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMemberAttribute()]
        public string Data
        {
            get
            {
                return this.DataField;
            }
            set
            {
                this.DataField = value;
            }
        }

        [DataMemberAttribute()]
        public WSTransactFaultState State
        {
            get
            {
                return this.StateField;
            }
            set
            {
                this.StateField = value;
            }
        }
    }
}

[GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[DebuggerStepThroughAttribute()]
public partial class TransactWebServiceClient : ClientBase<ITransactWebService>, ITransactWebService
{
    public TransactWebServiceClient()
    {
    }

    public TransactWebServiceClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
    {
    }


    public TransactWebServiceClient(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
    {
    }

    public TransactWebServiceClient(string endpointConfigurationName, EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
    {
    }

    public TransactWebServiceClient(Binding binding, EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
    {
    }

    public string GetTestMsg()
    {
        return base.Channel.GetTestMsg();
    }

    public VideoOS.Transact.Webservice.WSTransactSource[] GetSources(string token)
    {
        return base.Channel.GetSources(token);
    }

    public WSTransactSourceState GetSourceState(string token, System.Guid sourceId)
    {
        return base.Channel.GetSourceState(token, sourceId);
    }

    public WSTransactLine[] GetLiveLines(string token, System.Guid sourceId, int maxLines)
    {
        return base.Channel.GetLiveLines(token, sourceId, maxLines);
    }

    public WSTransactLine[] GetLinesBeforeTime(string token, System.Guid sourceId, System.DateTime baseTime, int maxLines)
    {
        return base.Channel.GetLinesBeforeTime(token, sourceId, baseTime, maxLines);
    }

    public WSTransactLine[] GetLinesAfterTime(string token, System.Guid sourceId, System.DateTime baseTime, int maxLines)
    {
        return base.Channel.GetLinesAfterTime(token, sourceId, baseTime, maxLines);
    }

    public WSTransactLine[] GetLinesBeforeID(string token, System.Guid sourceId, int lineId, int maxLines)
    {
        return base.Channel.GetLinesBeforeID(token, sourceId, lineId, maxLines);
    }

    public WSTransactLine[] GetLinesAfterID(string token, System.Guid sourceId, int lineId, int maxLines)
    {
        return base.Channel.GetLinesAfterID(token, sourceId, lineId, maxLines);
    }

    public string GetData(string token, string query, int maxLines)
    {
        return base.Channel.GetData(token, query, maxLines);
    }
}
