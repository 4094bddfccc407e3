using System.ComponentModel;
using System.Threading.Tasks;
using global::System.CodeDom.Compiler;
using global::System.Diagnostics;
using global::System.ServiceModel;

namespace VideoOS.LogServer.Communication.LegacyLogServer
{

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class LogServicePortTypeClient : ClientBase<LogServicePortType>, LogServicePortType
    {
        public LogServicePortTypeClient()
        {
        }

        public LogServicePortTypeClient(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public LogServicePortTypeClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public LogServicePortTypeClient(string endpointConfigurationName, EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public LogServicePortTypeClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        void LogServicePortType.LogWrite(LogWrite request)
        {
            base.Channel.LogWrite(request);
        }

        public void LogWrite(LogEntry[] LogWrite1)
        {
            LogWrite inValue = new LogWrite();
            inValue.LogWrite1 = LogWrite1;
            ((LogServicePortType)(this)).LogWrite(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task LogServicePortType.LogWriteAsync(LogWrite request)
        {
            return base.Channel.LogWriteAsync(request);
        }

        public Task LogWriteAsync(LogEntry[] LogWrite1)
        {
            LogWrite inValue = new LogWrite();
            inValue.LogWrite1 = LogWrite1;
            return ((LogServicePortType)(this)).LogWriteAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        LogWrite2Response1 LogServicePortType.LogWrite2(LogWrite2Request request)
        {
            return base.Channel.LogWrite2(request);
        }

        public LogWrite2Response LogWrite2(LogEntry[] LogWrite21)
        {
            LogWrite2Request inValue = new LogWrite2Request();
            inValue.LogWrite2 = LogWrite21;
            LogWrite2Response1 retVal = ((LogServicePortType)(this)).LogWrite2(inValue);
            return retVal.LogWrite2Response;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<LogWrite2Response1> LogServicePortType.LogWrite2Async(LogWrite2Request request)
        {
            return base.Channel.LogWrite2Async(request);
        }

        public Task<LogWrite2Response1> LogWrite2Async(LogEntry[] LogWrite2)
        {
            LogWrite2Request inValue = new LogWrite2Request();
            inValue.LogWrite2 = LogWrite2;
            return ((LogServicePortType)(this)).LogWrite2Async(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetCulturesResponse LogServicePortType.GetCultures(GetCulturesRequest request)
        {
            return base.Channel.GetCultures(request);
        }

        public Culture[] GetCultures(GetCultures GetCultures1)
        {
            GetCulturesRequest inValue = new GetCulturesRequest();
            inValue.GetCultures = GetCultures1;
            GetCulturesResponse retVal = ((LogServicePortType)(this)).GetCultures(inValue);
            return retVal.GetCulturesResponse1;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetCulturesResponse> LogServicePortType.GetCulturesAsync(GetCulturesRequest request)
        {
            return base.Channel.GetCulturesAsync(request);
        }

        public Task<GetCulturesResponse> GetCulturesAsync(GetCultures GetCultures)
        {
            GetCulturesRequest inValue = new GetCulturesRequest();
            inValue.GetCultures = GetCultures;
            return ((LogServicePortType)(this)).GetCulturesAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        SetCultureResponse1 LogServicePortType.SetCulture(SetCultureRequest request)
        {
            return base.Channel.SetCulture(request);
        }

        public SetCultureResponse SetCulture(SetCulture SetCulture1)
        {
            SetCultureRequest inValue = new SetCultureRequest();
            inValue.SetCulture = SetCulture1;
            SetCultureResponse1 retVal = ((LogServicePortType)(this)).SetCulture(inValue);
            return retVal.SetCultureResponse;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<SetCultureResponse1> LogServicePortType.SetCultureAsync(SetCultureRequest request)
        {
            return base.Channel.SetCultureAsync(request);
        }

        public Task<SetCultureResponse1> SetCultureAsync(SetCulture SetCulture)
        {
            SetCultureRequest inValue = new SetCultureRequest();
            inValue.SetCulture = SetCulture;
            return ((LogServicePortType)(this)).SetCultureAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        void LogServicePortType.SetRetentionTime(SetRetentionTime1 request)
        {
            base.Channel.SetRetentionTime(request);
        }

        public void SetRetentionTime(SetRetentionTime SetRetentionTime1)
        {
            global::VideoOS.LogServer.Communication.LegacyLogServer.SetRetentionTime1 inValue = new global::VideoOS.LogServer.Communication.LegacyLogServer.SetRetentionTime1();
            inValue.SetRetentionTime = SetRetentionTime1;
            ((LogServicePortType)(this)).SetRetentionTime(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task LogServicePortType.SetRetentionTimeAsync(SetRetentionTime1 request)
        {
            return base.Channel.SetRetentionTimeAsync(request);
        }

        public Task SetRetentionTimeAsync(SetRetentionTime SetRetentionTime)
        {
            SetRetentionTime1 inValue = new SetRetentionTime1();
            inValue.SetRetentionTime = SetRetentionTime;
            return ((LogServicePortType)(this)).SetRetentionTimeAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetRetentionTimeResponse1 LogServicePortType.GetRetentionTime(GetRetentionTimeRequest request)
        {
            return base.Channel.GetRetentionTime(request);
        }

        public GetRetentionTimeResponse GetRetentionTime(GetRetentionTime GetRetentionTime1)
        {
            GetRetentionTimeRequest inValue = new GetRetentionTimeRequest();
            inValue.GetRetentionTime = GetRetentionTime1;
            GetRetentionTimeResponse1 retVal = ((LogServicePortType)(this)).GetRetentionTime(inValue);
            return retVal.GetRetentionTimeResponse;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetRetentionTimeResponse1> LogServicePortType.GetRetentionTimeAsync(GetRetentionTimeRequest request)
        {
            return base.Channel.GetRetentionTimeAsync(request);
        }

        public Task<GetRetentionTimeResponse1> GetRetentionTimeAsync(GetRetentionTime GetRetentionTime)
        {
            GetRetentionTimeRequest inValue = new GetRetentionTimeRequest();
            inValue.GetRetentionTime = GetRetentionTime;
            return ((LogServicePortType)(this)).GetRetentionTimeAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetLogMessagesResponse LogServicePortType.GetLogMessages(GetLogMessagesRequest request)
        {
            return base.Channel.GetLogMessages(request);
        }

        public Message[] GetLogMessages(GetLogMessages GetLogMessages1)
        {
            GetLogMessagesRequest inValue = new GetLogMessagesRequest();
            inValue.GetLogMessages = GetLogMessages1;
            GetLogMessagesResponse retVal = ((LogServicePortType)(this)).GetLogMessages(inValue);
            return retVal.GetLogMessageResponse;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetLogMessagesResponse> LogServicePortType.GetLogMessagesAsync(GetLogMessagesRequest request)
        {
            return base.Channel.GetLogMessagesAsync(request);
        }

        public Task<GetLogMessagesResponse> GetLogMessagesAsync(GetLogMessages GetLogMessages)
        {
            GetLogMessagesRequest inValue = new GetLogMessagesRequest();
            inValue.GetLogMessages = GetLogMessages;
            return ((LogServicePortType)(this)).GetLogMessagesAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetLogMessageColumnsResponse LogServicePortType.GetLogMessageColumns(GetLogMessageColumnsRequest request)
        {
            return base.Channel.GetLogMessageColumns(request);
        }

        public MessageColumn[] GetLogMessageColumns(GetLogMessageColumns GetLogMessageColumns1)
        {
            GetLogMessageColumnsRequest inValue = new GetLogMessageColumnsRequest();
            inValue.GetLogMessageColumns = GetLogMessageColumns1;
            GetLogMessageColumnsResponse retVal = ((LogServicePortType)(this)).GetLogMessageColumns(inValue);
            return retVal.GetLogMessageColumnsResponse1;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetLogMessageColumnsResponse> LogServicePortType.GetLogMessageColumnsAsync(GetLogMessageColumnsRequest request)
        {
            return base.Channel.GetLogMessageColumnsAsync(request);
        }

        public Task<GetLogMessageColumnsResponse> GetLogMessageColumnsAsync(GetLogMessageColumns GetLogMessageColumns)
        {
            GetLogMessageColumnsRequest inValue = new GetLogMessageColumnsRequest();
            inValue.GetLogMessageColumns = GetLogMessageColumns;
            return ((LogServicePortType)(this)).GetLogMessageColumnsAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetLogMessagesResponse LogServicePortType.TranslateLogMessage(TranslateLogMessageRequest request)
        {
            return base.Channel.TranslateLogMessage(request);
        }

        public Message[] TranslateLogMessage(TranslateLogMessage TranslateLogMessage1)
        {
            TranslateLogMessageRequest inValue = new TranslateLogMessageRequest();
            inValue.TranslateLogMessage = TranslateLogMessage1;
            GetLogMessagesResponse retVal = ((LogServicePortType)(this)).TranslateLogMessage(inValue);
            return retVal.GetLogMessageResponse;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetLogMessagesResponse> LogServicePortType.TranslateLogMessageAsync(TranslateLogMessageRequest request)
        {
            return base.Channel.TranslateLogMessageAsync(request);
        }

        public Task<GetLogMessagesResponse> TranslateLogMessageAsync(TranslateLogMessage TranslateLogMessage)
        {
            TranslateLogMessageRequest inValue = new TranslateLogMessageRequest();
            inValue.TranslateLogMessage = TranslateLogMessage;
            return ((LogServicePortType)(this)).TranslateLogMessageAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        PingResponse1 LogServicePortType.Ping(PingRequest request)
        {
            return base.Channel.Ping(request);
        }

        public PingResponse Ping(Ping Ping1)
        {
            PingRequest inValue = new PingRequest();
            inValue.Ping = Ping1;
            PingResponse1 retVal = ((LogServicePortType)(this)).Ping(inValue);
            return retVal.PingResponse;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<PingResponse1> LogServicePortType.PingAsync(PingRequest request)
        {
            return base.Channel.PingAsync(request);
        }

        public Task<PingResponse1> PingAsync(Ping Ping)
        {
            PingRequest inValue = new PingRequest();
            inValue.Ping = Ping;
            return ((LogServicePortType)(this)).PingAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetStatusResponse1 LogServicePortType.GetStatus(GetStatusRequest request)
        {
            return base.Channel.GetStatus(request);
        }

        public GetStatusResponse GetStatus(GetStatus GetStatus1)
        {
            GetStatusRequest inValue = new GetStatusRequest();
            inValue.GetStatus = GetStatus1;
            GetStatusResponse1 retVal = ((LogServicePortType)(this)).GetStatus(inValue);
            return retVal.GetStatusResponse;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetStatusResponse1> LogServicePortType.GetStatusAsync(GetStatusRequest request)
        {
            return base.Channel.GetStatusAsync(request);
        }

        public Task<GetStatusResponse1> GetStatusAsync(GetStatus GetStatus)
        {
            GetStatusRequest inValue = new GetStatusRequest();
            inValue.GetStatus = GetStatus;
            return ((LogServicePortType)(this)).GetStatusAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        void LogServicePortType.Clear(Clear1 request)
        {
            base.Channel.Clear(request);
        }

        public void Clear(Clear Clear1)
        {
            global::VideoOS.LogServer.Communication.LegacyLogServer.Clear1 inValue = new global::VideoOS.LogServer.Communication.LegacyLogServer.Clear1();
            inValue.Clear = Clear1;
            ((LogServicePortType)(this)).Clear(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task LogServicePortType.ClearAsync(Clear1 request)
        {
            return base.Channel.ClearAsync(request);
        }

        public Task ClearAsync(Clear Clear)
        {
            Clear1 inValue = new Clear1();
            inValue.Clear = Clear;
            return ((LogServicePortType)(this)).ClearAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetColumnValuesResponse LogServicePortType.GetColumnValues(GetColumnValuesRequest request)
        {
            return base.Channel.GetColumnValues(request);
        }

        public string[] GetColumnValues(GetColumnValues GetColumnValues1)
        {
            GetColumnValuesRequest inValue = new GetColumnValuesRequest();
            inValue.GetColumnValues = GetColumnValues1;
            GetColumnValuesResponse retVal = ((LogServicePortType)(this)).GetColumnValues(inValue);
            return retVal.GetColumnValuesResponse1;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetColumnValuesResponse> LogServicePortType.GetColumnValuesAsync(GetColumnValuesRequest request)
        {
            return base.Channel.GetColumnValuesAsync(request);
        }

        public Task<GetColumnValuesResponse> GetColumnValuesAsync(GetColumnValues GetColumnValues)
        {
            GetColumnValuesRequest inValue = new GetColumnValuesRequest();
            inValue.GetColumnValues = GetColumnValues;
            return ((LogServicePortType)(this)).GetColumnValuesAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetLogMessagesResponse LogServicePortType.GetColumnValuesEx(GetColumnValuesExRequest request)
        {
            return base.Channel.GetColumnValuesEx(request);
        }

        public Message[] GetColumnValuesEx(GetColumnValuesEx GetColumnValuesEx1)
        {
            GetColumnValuesExRequest inValue = new GetColumnValuesExRequest();
            inValue.GetColumnValuesEx = GetColumnValuesEx1;
            GetLogMessagesResponse retVal = ((LogServicePortType)(this)).GetColumnValuesEx(inValue);
            return retVal.GetLogMessageResponse;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetLogMessagesResponse> LogServicePortType.GetColumnValuesExAsync(GetColumnValuesExRequest request)
        {
            return base.Channel.GetColumnValuesExAsync(request);
        }

        public Task<GetLogMessagesResponse> GetColumnValuesExAsync(GetColumnValuesEx GetColumnValuesEx)
        {
            GetColumnValuesExRequest inValue = new GetColumnValuesExRequest();
            inValue.GetColumnValuesEx = GetColumnValuesEx;
            return ((LogServicePortType)(this)).GetColumnValuesExAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GetServerVersionResponse LogServicePortType.GetServerVersion(GetServerVersionRequest request)
        {
            return base.Channel.GetServerVersion(request);
        }

        public VersionInfo GetServerVersion(GetServerVersion GetServerVersion1)
        {
            GetServerVersionRequest inValue = new GetServerVersionRequest();
            inValue.GetServerVersion = GetServerVersion1;
            GetServerVersionResponse retVal = ((LogServicePortType)(this)).GetServerVersion(inValue);
            return retVal.VersionInfo;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetServerVersionResponse> LogServicePortType.GetServerVersionAsync(GetServerVersionRequest request)
        {
            return base.Channel.GetServerVersionAsync(request);
        }

        public Task<GetServerVersionResponse> GetServerVersionAsync(GetServerVersion GetServerVersion)
        {
            GetServerVersionRequest inValue = new GetServerVersionRequest();
            inValue.GetServerVersion = GetServerVersion;
            return ((LogServicePortType)(this)).GetServerVersionAsync(inValue);
        }
    }
}
