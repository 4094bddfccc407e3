using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Dispatcher;
using System.Xml.Serialization;

namespace VideoOS.LogServer.WebService.LegacyLogServer
{
  internal class DispatchOperationSelector : IDispatchOperationSelector
  {
    private readonly Dictionary<System.Xml.XmlQualifiedName, string> _dispatchOperationDictionary;

    private readonly String _defaultOperationName;

    /// <summary>
    /// Constructor that initializes the dispatch operation/action map and the operation to dispatch to if no match is found.
    /// </summary>
    /// <param name="dispatchOperationDictionary">
    /// Mapping from <a href="https://technet.microsoft.com/en-us/library/cc786654(v=ws.10).aspx">XmlQualifiedName</a> <br/>for possible message body elements
    /// to operation names
    /// </param>
    /// <param name="defaultOperationName">
    /// Operation name to use if there is no match in the map or if the message is null.
    /// </param>
    public DispatchOperationSelector(Dictionary<System.Xml.XmlQualifiedName, string> dispatchOperationDictionary, string defaultOperationName)
    {
      _dispatchOperationDictionary = dispatchOperationDictionary;
      _defaultOperationName = defaultOperationName;
    }

    public string SelectOperation(ref System.ServiceModel.Channels.Message message)
    {
      if (message != null)
      {
        var reader = message.GetReaderAtBodyContents();
        // Go ahead and create a copy of the message.
        message = CreateMessageCopy(message, reader);

        var qname = new System.Xml.XmlQualifiedName(reader.LocalName, reader.NamespaceURI);

        if (_dispatchOperationDictionary.ContainsKey(qname))
        {
          return _dispatchOperationDictionary[qname];
        }
      }

      return _defaultOperationName;
    }

    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
    private static System.ServiceModel.Channels.Message CreateMessageCopy(System.ServiceModel.Channels.Message message, System.Xml.XmlDictionaryReader body)
    {
      var messageCopy = System.ServiceModel.Channels.Message.CreateMessage(message.Version, message.Headers.Action, body);
      messageCopy.Headers.CopyHeaderFrom(message, 0);
      messageCopy.Properties.CopyProperties(message.Properties);
      return messageCopy;
    }
  }

  [GeneratedCode("svcutil", "4.6.1055.0")]
  [Serializable]
  [DebuggerStepThrough]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://videoos.example/2/MeltaLioLogService")]
  public class LogEntry
  {
    private string tokenField;

    private string userIdField;

    private string userLocationField;

    private string objectTypeField;

    private string objectIdField;

    private string objectNameField;

    private string objectLocationIdField;

    private string objectLocationNameField;

    private DateTime customTimeStampField;

    private int customTimeStampMSField;

    private DateTime receivedTimeStampField;

    private int receivedTimeStampMSField;

    private string versionField;

    private string applicationField;

    private string componentField;

    private string moduleField;

    private string groupField;

    private string categoryField;

    private Status statusField;

    private Severity severityField;

    private string messageIdField;

    private string messageTextField;

    private string messageCultureField;

    private MessageVariable[] messageVariablesField;

    private UserField[] userFieldsField;

    public LogEntry()
    {
      this.customTimeStampMSField = 0;
      this.receivedTimeStampMSField = 0;
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
    public string Token
    {
      get
      {
        return this.tokenField;
      }
      set
      {
        this.tokenField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
    public string UserId
    {
      get
      {
        return this.userIdField;
      }
      set
      {
        this.userIdField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 2)]
    public string UserLocation
    {
      get
      {
        return this.userLocationField;
      }
      set
      {
        this.userLocationField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 3)]
    public string ObjectType
    {
      get
      {
        return this.objectTypeField;
      }
      set
      {
        this.objectTypeField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 4)]
    public string ObjectId
    {
      get
      {
        return this.objectIdField;
      }
      set
      {
        this.objectIdField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 5)]
    public string ObjectName
    {
      get
      {
        return this.objectNameField;
      }
      set
      {
        this.objectNameField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 6)]
    public string ObjectLocationId
    {
      get
      {
        return this.objectLocationIdField;
      }
      set
      {
        this.objectLocationIdField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 7)]
    public string ObjectLocationName
    {
      get
      {
        return this.objectLocationNameField;
      }
      set
      {
        this.objectLocationNameField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 8)]
    public DateTime CustomTimeStamp
    {
      get
      {
        return this.customTimeStampField;
      }
      set
      {
        this.customTimeStampField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 9)]
    [System.ComponentModel.DefaultValueAttribute(0)]
    public int CustomTimeStampMS
    {
      get
      {
        return this.customTimeStampMSField;
      }
      set
      {
        this.customTimeStampMSField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 10)]
    public DateTime ReceivedTimeStamp
    {
      get
      {
        return this.receivedTimeStampField;
      }
      set
      {
        this.receivedTimeStampField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 11)]
    [System.ComponentModel.DefaultValueAttribute(0)]
    public int ReceivedTimeStampMS
    {
      get
      {
        return this.receivedTimeStampMSField;
      }
      set
      {
        this.receivedTimeStampMSField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 12)]
    public string Version
    {
      get
      {
        return this.versionField;
      }
      set
      {
        this.versionField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 13)]
    public string Application
    {
      get
      {
        return this.applicationField;
      }
      set
      {
        this.applicationField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 14)]
    public string Component
    {
      get
      {
        return this.componentField;
      }
      set
      {
        this.componentField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 15)]
    public string Module
    {
      get
      {
        return this.moduleField;
      }
      set
      {
        this.moduleField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 16)]
    public string Group
    {
      get
      {
        return this.groupField;
      }
      set
      {
        this.groupField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 17)]
    public string Category
    {
      get
      {
        return this.categoryField;
      }
      set
      {
        this.categoryField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 18)]
    public Status Status
    {
      get
      {
        return this.statusField;
      }
      set
      {
        this.statusField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 19)]
    public Severity Severity
    {
      get
      {
        return this.severityField;
      }
      set
      {
        this.severityField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 20)]
    public string MessageId
    {
      get
      {
        return this.messageIdField;
      }
      set
      {
        this.messageIdField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 21)]
    public string MessageText
    {
      get
      {
        return this.messageTextField;
      }
      set
      {
        this.messageTextField = value;
      }
    }

    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 22)]
    public string MessageCulture
    {
      get
      {
        return this.messageCultureField;
      }
      set
      {
        this.messageCultureField = value;
      }
    }

    [XmlElement("MessageVariables", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 23)]
    public MessageVariable[] MessageVariables
    {
      get
      {
        return this.messageVariablesField;
      }
      set
      {
        this.messageVariablesField = value;
      }
    }

    [XmlElement("UserFields", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 24)]
    public UserField[] UserFields
    {
      get
      {
        return this.userFieldsField;
      }
      set
      {
        this.userFieldsField = value;
      }
    }
  }

  [GeneratedCode("svcutil", "4.6.1055.0")]
  [Serializable]
  [DebuggerStepThrough]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://videoos.example/2/MeltaLioLogService")]
  public class Message
  {
    private int idField;

    private string[] valuesField;
    
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
    public int id
    {
      get
      {
        return this.idField;
      }
      set
      {
        this.idField = value;
      }
    }
    
    [XmlElement("values", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
    public string[] values
    {
      get
      {
        return this.valuesField;
      }
      set
      {
        this.valuesField = value;
      }
    }
  }
}
