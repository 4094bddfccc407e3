/*
 * Routes incoming messages by the qualified name of their body element instead of by SOAP action.
 * The contract interface is marked with DispatchServiceContractAttribute and its operations with
 * DispatchOperationContractAttribute. When the host builds its dispatch runtime, the contract
 * attribute reads every operation attribute and replaces the operation selector. The message
 * contracts are unwrapped, so the body element each operation is matched by is the element that
 * its single body member produces.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml;
using System.Xml.Serialization;

namespace VideoOS.LogServer.WebService.LegacyLogServer
{
    // The messages of the legacy log service (LogServicePortType), each wrapping one body element,
    // and the behaviours that dispatch an incoming message to its operation by that element.

    internal static class LogServiceNamespace
    {
        /// <summary>
        /// The selector matches qualified names, so this namespace must equal the one on the body
        /// elements that clients send.
        /// </summary>
        internal const string Value = "http://logservice.example/2/MeltaLioLogService";
    }

    /// <summary>
    /// Installs a <see cref="DispatchOperationSelector"/> that maps the body element of each
    /// operation marked with <see cref="DispatchOperationContractAttribute"/> to that operation;
    /// other messages go to the operation whose action is "*".
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    internal sealed class DispatchServiceContractAttribute : Attribute, IContractBehavior
    {
        /// <summary>
        /// The operation attributes are found among each operation's behaviours, where WCF places
        /// attributes that implement IOperationBehavior on contract methods.
        /// </summary>
        public void ApplyDispatchBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, DispatchRuntime dispatchRuntime)
        {
            var dispatchOperations = new Dictionary<XmlQualifiedName, string>();
            string defaultOperationName = null;
            foreach (var operation in contractDescription.Operations)
            {
                var bodyElement = operation.Behaviors.Find<DispatchOperationContractAttribute>();
                if (bodyElement != null)
                {
                    // If two operations name the same element, the later one silently replaces the
                    // earlier one.
                    dispatchOperations[new XmlQualifiedName(bodyElement.Name, bodyElement.Namespace)] = operation.Name;
                }

                // Messages[0] is the request, and action "*" marks the catch-all. If there are
                // several, the last one wins; if there is none, the default stays null.
                if (operation.Messages[0].Action == "*")
                {
                    defaultOperationName = operation.Name;
                }
            }

            // This replaces the selector that would otherwise choose by action.
            dispatchRuntime.OperationSelector = new DispatchOperationSelector(dispatchOperations, defaultOperationName);
        }

        /// <summary>
        /// No binding, client or validation work is needed; only dispatch is changed.
        /// </summary>
        public void AddBindingParameters(ContractDescription contractDescription, ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        public void Validate(ContractDescription contractDescription, ServiceEndpoint endpoint)
        {
        }
    }

    /// <summary>
    /// Names the body element (name and namespace) that selects the operation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class DispatchOperationContractAttribute : Attribute, IOperationBehavior
    {
        /// <summary>
        /// Name and namespace together form the key that ApplyDispatchBehavior maps to this
        /// operation.
        /// </summary>
        public DispatchOperationContractAttribute(string name, string ns)
        {
            Name = name;
            Namespace = ns;
        }

        public string Name { get; }

        public string Namespace { get; }

        public void AddBindingParameters(OperationDescription operationDescription, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(OperationDescription operationDescription, ClientOperation clientOperation)
        {
        }

        /// <summary>
        /// The attribute does nothing itself: it only marks the method for the contract attribute
        /// to read.
        /// </summary>
        public void ApplyDispatchBehavior(OperationDescription operationDescription, DispatchOperation dispatchOperation)
        {
        }

        public void Validate(OperationDescription operationDescription)
        {
        }
    }

    /// <summary>
    /// Order fixes the child element sequence, so clients must send Key before Value.
    /// </summary>
    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class MessageVariable
    {
        [XmlElement(Order = 0)] public string Key { get; set; }
        [XmlElement(Order = 1)] public string Value { get; set; }
    }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class UserField
    {
        [XmlElement(Order = 0)] public string FieldName { get; set; }
        [XmlElement(Order = 1)] public string Value { get; set; }
    }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class LogWrite2Response
    {
        /// <summary>
        /// Lowercase member names are used as element names as they stand, so renaming one changes
        /// the wire format.
        /// </summary>
        [XmlElement(Order = 0)] public int result { get; set; }
    }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class Culture
    {
        [XmlElement(Order = 0)] public string name { get; set; }
        [XmlElement(Order = 1)] public string version { get; set; }
    }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class SetCulture
    {
        [XmlElement(Order = 0)] public string cultureXml { get; set; }
    }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class SetCultureResponse
    {
        [XmlElement(Order = 0)] public int r { get; set; }
    }

    [XmlType(Namespace = LogServiceNamespace.Value)]
    public class PingResponse
    {
        [XmlElement(Order = 0)] public string r { get; set; }
    }

    /// <summary>
    /// Unwrapped: the body member is written directly as the body element, with no element named
    /// after the operation around it.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class LogWrite
    {
        /// <summary>
        /// The body element is named LogWrite rather than after the field LogWrite1, and XmlElement
        /// names its entries LogEntry.
        /// </summary>
        [MessageBodyMember(Name = "LogWrite", Namespace = LogServiceNamespace.Value, Order = 0)]
        [XmlElement("LogEntry")]
        public LogEntry[] LogWrite1;
    }

    [MessageContract(IsWrapped = false)]
    public class LogWrite2Request
    {
        /// <summary>
        /// With no Name given, the body element takes the field name, LogWrite2.
        /// </summary>
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        [XmlElement("LogEntry")]
        public LogEntry[] LogWrite2;
    }

    [MessageContract(IsWrapped = false)]
    public class LogWrite2Response1
    {
        /// <summary>
        /// The element name comes from the field. The wrapper class and the body type differ only
        /// by the trailing 1.
        /// </summary>
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public LogWrite2Response LogWrite2Response;

        public LogWrite2Response1()
        {
        }

        /// <summary>
        /// Lets an operation build its reply from the body value in one step.
        /// </summary>
        public LogWrite2Response1(LogWrite2Response logWrite2Response)
        {
            LogWrite2Response = logWrite2Response;
        }
    }

    /// <summary>
    /// Declares no body members, so the request carries no body content.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class GetCulturesRequest
    {
    }

    [MessageContract(IsWrapped = false)]
    public class GetCulturesResponse
    {
        /// <summary>
        /// IsNullable false makes the serializer omit null entries instead of writing nil Culture
        /// elements.
        /// </summary>
        [MessageBodyMember(Name = "GetCulturesResponse", Namespace = LogServiceNamespace.Value, Order = 0)]
        [XmlArrayItem("Culture", IsNullable = false)]
        public Culture[] GetCulturesResponse1;

        public GetCulturesResponse()
        {
        }

        public GetCulturesResponse(Culture[] getCulturesResponse1)
        {
            GetCulturesResponse1 = getCulturesResponse1;
        }
    }

    [MessageContract(IsWrapped = false)]
    public class SetCultureRequest
    {
        /// <summary>
        /// The culture travels inside this body as the cultureXml string.
        /// </summary>
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public SetCulture SetCulture;
    }

    [MessageContract(IsWrapped = false)]
    public class SetCultureResponse1
    {
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public SetCultureResponse SetCultureResponse;

        public SetCultureResponse1()
        {
        }

        public SetCultureResponse1(SetCultureResponse setCultureResponse)
        {
            SetCultureResponse = setCultureResponse;
        }
    }

    [MessageContract(IsWrapped = false)]
    public class PingRequest
    {
    }

    [MessageContract(IsWrapped = false)]
    public class PingResponse1
    {
        [MessageBodyMember(Namespace = LogServiceNamespace.Value, Order = 0)]
        public PingResponse PingResponse;

        public PingResponse1()
        {
        }

        public PingResponse1(PingResponse pingResponse)
        {
            PingResponse = pingResponse;
        }
    }

    // The messages of the operations that the service does not serve.

    [MessageContract(IsWrapped = false)]
    public class SetRetentionTime1
    {
    }

    /// <summary>
    /// Like the other messages below, it declares no members, so it reads and writes an empty body.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class GetRetentionTimeRequest
    {
    }

    [MessageContract(IsWrapped = false)]
    public class GetRetentionTimeResponse1
    {
    }

    [MessageContract(IsWrapped = false)]
    public class GetLogMessagesRequest
    {
    }

    [MessageContract(IsWrapped = false)]
    public class GetLogMessagesResponse
    {
    }

    [MessageContract(IsWrapped = false)]
    public class GetLogMessageColumnsRequest
    {
    }

    [MessageContract(IsWrapped = false)]
    public class GetLogMessageColumnsResponse
    {
    }

    [MessageContract(IsWrapped = false)]
    public class TranslateLogMessageRequest
    {
    }

    [MessageContract(IsWrapped = false)]
    public class GetStatusRequest
    {
    }

    [MessageContract(IsWrapped = false)]
    public class GetStatusResponse1
    {
    }

    [MessageContract(IsWrapped = false)]
    public class Clear1
    {
    }

    [MessageContract(IsWrapped = false)]
    public class GetColumnValuesRequest
    {
    }

    [MessageContract(IsWrapped = false)]
    public class GetColumnValuesResponse
    {
    }

    [MessageContract(IsWrapped = false)]
    public class GetColumnValuesExRequest
    {
    }

    [MessageContract(IsWrapped = false)]
    public class GetServerVersionRequest
    {
    }

    [MessageContract(IsWrapped = false)]
    public class GetServerVersionResponse
    {
    }
}
