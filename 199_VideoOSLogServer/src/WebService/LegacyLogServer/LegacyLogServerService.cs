namespace VideoOS.LogServer.WebService.LegacyLogServer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Text;
    using System.Runtime.CompilerServices;
    using VideoOS.Diagnostics.Logging;
    using VideoOS.LogServer.Communication.Legacy.Registration;
    using VideoOS.LogServer.Extensions;
    using VideoOS.LogServer.WebService.DataContracts;
    using VideoOS.LogServer.Writers;
    using VideoOS.LogServer.Writers.Data;

    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Multiple,
        // Disable synch context on this, because we use deep call stacks where we need to be able to be async on the innersides
        UseSynchronizationContext = false
        )]
    internal class LegacyLogServerService : LogServicePortType
    {
        private readonly ILogWriter _logWriter;
        private readonly ILog _logger;

        public LegacyLogServerService(ILog logger, ILogWriter logWriter)
        {
            _logWriter = logWriter;
            _logger = logger;
        }

        public void Clear(Clear1 request)
        {
            this.LogMethodCalled();
            Console.WriteLine("Clear() called");
        }

        public GetColumnValuesResponse GetColumnValues(GetColumnValuesRequest request)
        {
            this.LogMethodCalled();
            throw new NotImplementedException();
        }

        public GetLogMessagesResponse GetColumnValuesEx(GetColumnValuesExRequest request)
        {
            this.LogMethodCalled();
            throw new NotImplementedException();
        }

        public GetCulturesResponse GetCultures(GetCulturesRequest request)
        {
            this.LogMethodCalled();
            Console.WriteLine("GetCultures() called");

            return new GetCulturesResponse(
                new Culture[] { new Culture { name = "en-US", version = "1" } });
        }

        public GetLogMessageColumnsResponse GetLogMessageColumns(GetLogMessageColumnsRequest request)
        {
            this.LogMethodCalled();
            throw new NotImplementedException();
        }

        public GetLogMessagesResponse GetLogMessages(GetLogMessagesRequest request)
        {
            this.LogMethodCalled();
            throw new NotImplementedException();
        }

        public GetRetentionTimeResponse1 GetRetentionTime(GetRetentionTimeRequest request)
        {
            this.LogMethodCalled();
            throw new NotImplementedException();
        }

        public GetServerVersionResponse GetServerVersion(GetServerVersionRequest request)
        {
            this.LogMethodCalled();
            throw new NotImplementedException();
        }

        public GetStatusResponse1 GetStatus(GetStatusRequest request)
        {
            this.LogMethodCalled();
            throw new NotImplementedException();
        }

        public void LogWrite(LogWrite request)
        {
            this.LogMethodCalled();
            if (request != null)
            {
                this.WriteLogEntries(request.LogWrite1);
            }
        }

        public LogWrite2Response1 LogWrite2Async(LogWrite2Request request)
        {
            this.LogMethodCalled();
            if (request != null)
            {
                this.WriteLogEntries(request.LogWrite2);
            }

            return new LogWrite2Response1(new LogWrite2Response { result = 1 });
        }

        private void WriteLogEntries(LogEntry[] logEntries)
        {
            if (logEntries == null)
            {
                return;
            }

            foreach (var logEntry in logEntries)
            {
                var arguments = new Dictionary<string, string>();
                if (logEntry.MessageVariables != null)
                {
                    foreach (var messageVariable in logEntry.MessageVariables)
                    {
                        arguments.Add(messageVariable.Key, messageVariable.Value);
                    }
                }

                string ruleName;
                string serviceName;
                string eventType;
                ruleName = serviceName = eventType = null;

                if (logEntry.UserFields != null)
                {
                    foreach (var userField in logEntry.UserFields)
                    {
                        switch (userField?.FieldName?.ToUpperInvariant())
                        {
                            case "RULENAME":
                                ruleName = userField.Value;
                                break;

                            case "SERVICENAME":
                                serviceName = userField.Value;
                                break;

                            case "EVENTTYPE":
                                eventType = userField.Value;
                                break;
                        }
                    }
                }

                _logWriter.WriteLegacyLoglineAsync(
                    new VideoOS.LogServer.Writers.Data.WriteLegacyLoglineParams
                    {
                        MessageId = logEntry.MessageId,
                        ClientTimestamp = logEntry.CustomTimeStamp,
                        Source = logEntry.ObjectName,
                        User = logEntry.UserId,
                        UserLocation = logEntry.UserLocation,
                        RuleName = ruleName,
                        ServiceName = serviceName,
                        EventType = eventType,
                        LogLevel = (DataContracts.LogLevel)logEntry.Severity,
                        Parameters = arguments
                    });
            }
        }

        public PingResponse1 Ping(PingRequest request)
        {
            this.LogMethodCalled();
            Console.WriteLine("Ping() called");
            return new PingResponse1(new PingResponse { r = "Hi there" });
        }

        public SetCultureResponse1 SetCulture(SetCultureRequest request)
        {
            this.LogMethodCalled();
            if (request != null && request.SetCulture != null)
            {
                using (Stream cultureData = new MemoryStream(Encoding.UTF8.GetBytes(request.SetCulture.cultureXml)))
                {
                    var languageData = LegacyMessageXmlParser.ExtractMessagesFromXml(cultureData);
                    _logWriter.RegisterCategoryAsync(languageData.ExtractLogMessageCategories()).Wait();
                    _logWriter.RegisterSourceTypeAsync(languageData.ExtractLogMessageSourceTypes()).Wait();
                    _logWriter.RegisterLegacyLogMessagesAsync(languageData.ToLogMessages()).Wait();
                }
            }

            return new SetCultureResponse1(new SetCultureResponse { r = 0 });
        }

        public void SetRetentionTime(SetRetentionTime1 request)
        {
            this.LogMethodCalled();
            throw new NotImplementedException();
        }

        public GetLogMessagesResponse TranslateLogMessage(TranslateLogMessageRequest request)
        {
            throw new NotImplementedException();
        }

        private void LogMethodCalled([CallerMemberName]string methodName="")
        {
            if (_logger.IsDebugEnabled)
            {
                var remoteEndpointAddress = RemoteEndpointAddress();
                _logger.LogDebug("{0}.{1} called from \'{2}\'", nameof(LegacyLogServerService), methodName, remoteEndpointAddress);
            }
        }

        private static string RemoteEndpointAddress()
        {
            if (OperationContext.Current?.IncomingMessageProperties != null &&
                OperationContext.Current.IncomingMessageProperties.TryGetValue(RemoteEndpointMessageProperty.Name, out var endpointProperty))
            {
                return (endpointProperty as RemoteEndpointMessageProperty)?.Address;
            }

            return null;
        }
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://videoos.net/2/MeltaLioLogService")]
    public class GetColumnValuesEx
    {
        
        private string columnField;
        
        private string cultureField;
        
        private string tableField;
        
        private string filterField;
        
        private int pageField;
        
        private int pagesizeField;
        
        private bool getKeyField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string column
        {
            get
            {
                return this.columnField;
            }
            set
            {
                this.columnField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string culture
        {
            get
            {
                return this.cultureField;
            }
            set
            {
                this.cultureField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string table
        {
            get
            {
                return this.tableField;
            }
            set
            {
                this.tableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string filter
        {
            get
            {
                return this.filterField;
            }
            set
            {
                this.filterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public int page
        {
            get
            {
                return this.pageField;
            }
            set
            {
                this.pageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public int pagesize
        {
            get
            {
                return this.pagesizeField;
            }
            set
            {
                this.pagesizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public bool getKey
        {
            get
            {
                return this.getKeyField;
            }
            set
            {
                this.getKeyField = value;
            }
        }
    }
}
