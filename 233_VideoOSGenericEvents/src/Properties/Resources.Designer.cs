namespace VideoOS.Generic.Events.Properties
{
    using System;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Generic.Events.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add Item.
        /// </summary>
        internal static string AddDialogHeading
        {
            get
            {
                return ResourceManager.GetString("AddDialogHeading", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Address Family.
        /// </summary>
        internal static string AddressFamilyKey
        {
            get
            {
                return ResourceManager.GetString("AddressFamilyKey", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to At least one data source has to be enabled.
        /// </summary>
        internal static string AtLeastOneDataSourcesEnabled
        {
            get
            {
                return ResourceManager.GetString("AtLeastOneDataSourcesEnabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to At least one generic event type has to be enabled.
        /// </summary>
        internal static string AtLeastOneGenericEventTypeEnabled
        {
            get
            {
                return ResourceManager.GetString("AtLeastOneGenericEventTypeEnabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expression is blank.
        /// </summary>
        internal static string BlankClassicExpression
        {
            get
            {
                return ResourceManager.GetString("BlankClassicExpression", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Test event.
        /// </summary>
        internal static string ButtonTestEvent
        {
            get
            {
                return ResourceManager.GetString("ButtonTestEvent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Can not resolve host name or IP Address.
        /// </summary>
        internal static string CantResolveHostname
        {
            get
            {
                return ResourceManager.GetString("CantResolveHostname", resourceCulture);
            }
        }

        internal static string CheckboxEventEnabled
        {
            get
            {
                return ResourceManager.GetString("CheckboxEventEnabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Clear selected item.
        /// </summary>
        internal static string ClearInstructions
        {
            get
            {
                return ResourceManager.GetString("ClearInstructions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data source :.
        /// </summary>
        internal static string DataSource
        {
            get
            {
                return ResourceManager.GetString("DataSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data Source is being used by one or more events.
        /// </summary>
        internal static string DataSourceInUse
        {
            get
            {
                return ResourceManager.GetString("DataSourceInUse", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data Source Name.
        /// </summary>
        internal static string DataSourceName
        {
            get
            {
                return ResourceManager.GetString("DataSourceName", resourceCulture);
            }
        }

        internal static string DataSourceNameCompatible
        {
            get
            {
                return ResourceManager.GetString("DataSourceNameCompatible", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data Source Name.
        /// </summary>
        internal static string DataSourceNameInternational
        {
            get
            {
                return ResourceManager.GetString("DataSourceNameInternational", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Echo generic events full format (IP, port, data, data length and hex dump).
        /// </summary>
        internal static string EchoInfoFull
        {
            get
            {
                return ResourceManager.GetString("EchoInfoFull", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No echo.
        /// </summary>
        internal static string EchoInfoNone
        {
            get
            {
                return ResourceManager.GetString("EchoInfoNone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Echo generic events statistics only (IP, port, data length).
        /// </summary>
        internal static string EchoInfoStatistics
        {
            get
            {
                return ResourceManager.GetString("EchoInfoStatistics", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Echo type.
        /// </summary>
        internal static string EchoType
        {
            get
            {
                return ResourceManager.GetString("EchoType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enabled.
        /// </summary>
        internal static string Enabled
        {
            get
            {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Encoding.
        /// </summary>
        internal static string Encoding
        {
            get
            {
                return ResourceManager.GetString("Encoding", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event.
        /// </summary>
        internal static string Event
        {
            get
            {
                return ResourceManager.GetString("Event", resourceCulture);
            }
        }

        internal static string EventServerNotInstalled
        {
            get
            {
                return ResourceManager.GetString("EventServerNotInstalled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expression.
        /// </summary>
        internal static string Expression
        {
            get
            {
                return ResourceManager.GetString("Expression", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expression type.
        /// </summary>
        internal static string ExpressionType
        {
            get
            {
                return ResourceManager.GetString("ExpressionType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Text must start with.
        /// </summary>
        internal static string ExpressionTypeChoice_Match
        {
            get
            {
                return ResourceManager.GetString("ExpressionTypeChoice_Match", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Regular expressions.
        /// </summary>
        internal static string ExpressionTypeChoice_RegularExpressions
        {
            get
            {
                return ResourceManager.GetString("ExpressionTypeChoice_RegularExpressions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Text should include.
        /// </summary>
        internal static string ExpressionTypeChoice_Search
        {
            get
            {
                return ResourceManager.GetString("ExpressionTypeChoice_Search", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to save settings.
        /// </summary>
        internal static string FailedToSaveSettings
        {
            get
            {
                return ResourceManager.GetString("FailedToSaveSettings", resourceCulture);
            }
        }

        internal static string FormatError1
        {
            get
            {
                return ResourceManager.GetString("FormatError1", resourceCulture);
            }
        }

        internal static string FormatError2
        {
            get
            {
                return ResourceManager.GetString("FormatError2", resourceCulture);
            }
        }

        internal static string FormatError3
        {
            get
            {
                return ResourceManager.GetString("FormatError3", resourceCulture);
            }
        }

        internal static string FormatError4
        {
            get
            {
                return ResourceManager.GetString("FormatError4", resourceCulture);
            }
        }

        internal static string FormatError5
        {
            get
            {
                return ResourceManager.GetString("FormatError5", resourceCulture);
            }
        }

        internal static string FormatError6
        {
            get
            {
                return ResourceManager.GetString("FormatError6", resourceCulture);
            }
        }

        internal static string FormatError7
        {
            get
            {
                return ResourceManager.GetString("FormatError7", resourceCulture);
            }
        }

        internal static string FormatError8
        {
            get
            {
                return ResourceManager.GetString("FormatError8", resourceCulture);
            }
        }

        internal static string FormatError9
        {
            get
            {
                return ResourceManager.GetString("FormatError9", resourceCulture);
            }
        }

        internal static string GenericEvents_LeftRootName
        {
            get
            {
                return ResourceManager.GetString("GenericEvents_LeftRootName", resourceCulture);
            }
        }

        internal static string GenericEvents_MiddleRootName
        {
            get
            {
                return ResourceManager.GetString("GenericEvents_MiddleRootName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Generic Events.
        /// </summary>
        internal static string GenericEvents_Title
        {
            get
            {
                return ResourceManager.GetString("GenericEvents_Title", resourceCulture);
            }
        }

        internal static string GenericEventsOptions_LeftRootName
        {
            get
            {
                return ResourceManager.GetString("GenericEventsOptions_LeftRootName", resourceCulture);
            }
        }

        internal static string GenericEventsOptions_MiddleRootName
        {
            get
            {
                return ResourceManager.GetString("GenericEventsOptions_MiddleRootName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Internet protocol version 4 (IPv4).
        /// </summary>
        internal static string GeOptionsDialogAllowIpv4
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogAllowIpv4", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Internet protocol version 6 (IPv6).
        /// </summary>
        internal static string GeOptionsDialogAllowIpv6
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogAllowIpv6", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        internal static string GeOptionsDialogButtonDelete
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogButtonDelete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New...
        /// </summary>
        internal static string GeOptionsDialogButtonNew
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogButtonNew", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset.
        /// </summary>
        internal static string GeOptionsDialogButtonReset
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogButtonReset", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enabled.
        /// </summary>
        internal static string GeOptionsDialogCheckBoxEnabled
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogCheckBoxEnabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Echo generic events full format (IP, port, data, data length and hex dump).
        /// </summary>
        internal static string GeOptionsDialogEchoFull
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogEchoFull", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No echo.
        /// </summary>
        internal static string GeOptionsDialogEchoNone
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogEchoNone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Echo generic events statistics only (IP, port, data length).
        /// </summary>
        internal static string GeOptionsDialogEchoStatistics
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogEchoStatistics", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Selected...
        /// </summary>
        internal static string GeOptionsDialogGroupBoxRight
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogGroupBoxRight", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Incoming generic events.
        /// </summary>
        internal static string GeOptionsDialogGroupBoxTab
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogGroupBoxTab", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to IPv4.
        /// </summary>
        internal static string GeOptionsDialogIpv4
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogIpv4", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to IPv4 and IPv6.
        /// </summary>
        internal static string GeOptionsDialogIpv4Ipv6
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogIpv4Ipv6", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to IPv6.
        /// </summary>
        internal static string GeOptionsDialogIpv6
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogIpv6", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configured data sources:.
        /// </summary>
        internal static string GeOptionsDialogLabelDataSources
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogLabelDataSources", resourceCulture);
            }
        }

        internal static string GeOptionsDialogLabelName
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogLabelName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Port:.
        /// </summary>
        internal static string GeOptionsDialogLabelPort
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogLabelPort", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Line Separator:.
        /// </summary>
        internal static string GeOptionsDialogLabelSeparator
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogLabelSeparator", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Log received events.
        /// </summary>
        internal static string GeOptionsDialogLog
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogLog", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New Name.
        /// </summary>
        internal static string GeOptionsDialogNewDataSource
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogNewDataSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show all messages.
        /// </summary>
        internal static string GeOptionsDialogShowAll
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogShowAll", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transmissions Protocol Control (TCP).
        /// </summary>
        internal static string GeOptionsDialogTcp
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogTcp", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TCP and UDP.
        /// </summary>
        internal static string GeOptionsDialogTcpUdp
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogTcpUdp", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User Datagram Protocol (UDP).
        /// </summary>
        internal static string GeOptionsDialogUdp
        {
            get
            {
                return ResourceManager.GetString("GeOptionsDialogUdp", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expression is empty or invalid: .
        /// </summary>
        internal static string InvalidClassicExpression
        {
            get
            {
                return ResourceManager.GetString("InvalidClassicExpression", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expression is empty or invalid.
        /// </summary>
        internal static string InvalidClassicExpressionUnknown
        {
            get
            {
                return ResourceManager.GetString("InvalidClassicExpressionUnknown", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data Source is invalid, see Exception for further information.
        /// </summary>
        internal static string InvalidDataSource
        {
            get
            {
                return ResourceManager.GetString("InvalidDataSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event name is empty or invalid.
        /// </summary>
        internal static string InvalidEventNameError
        {
            get
            {
                return ResourceManager.GetString("InvalidEventNameError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to name is used by another event.
        /// </summary>
        internal static string InvalidEventNameInfo
        {
            get
            {
                return ResourceManager.GetString("InvalidEventNameInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Address is not valid. A valid IPv4 address is numeric broken into one of the five following calsses: A, B, C, D, E.
        ///For example: 192.168.1.3. 
        ///
        ///This plug-in supports class A, B and C addresses.
        /// </summary>
        internal static string InvalidIPv4Address
        {
            get
            {
                return ResourceManager.GetString("InvalidIPv4Address", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Address is not valid, a valid IPv6 address has the form: 2001db8::1428:57ab.
        ///The address consist of eight 16 bit hexadecimal values separated by colon(:). Leading zeros in each hexadecimal value can be omitted.
        ///One series of consecutive 16 bit values of zeroes can be shortened using double colon(::).
        ///
        ///Note it is also possible to use IPv4 “mapped” IPv6 address in which case the first 80 bits are zero and the last 32-bits are IPv4 address.
        ///The following forms may be used to define IPv4 address: ::10.1.1.1, :: FF FF :10.1.1.1
        ///
        ///This plug-in supports the following address ranges:
        ///fec0:: – feff: */
        /// </summary>
        internal static string InvalidIPv6Address
        {
            get
            {
                return ResourceManager.GetString("InvalidIPv6Address", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Priority number is empty or invalid.
        /// </summary>
        internal static string InvalidPriority
        {
            get
            {
                return ResourceManager.GetString("InvalidPriority", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Regular expression error: &lt;{0}&gt;.
        /// </summary>
        internal static string InvalidRegularExpression
        {
            get
            {
                return ResourceManager.GetString("InvalidRegularExpression", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Send by this data source.
        /// </summary>
        internal static string LabelDataSourceSend
        {
            get
            {
                return ResourceManager.GetString("LabelDataSourceSend", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Echo type:.
        /// </summary>
        internal static string LabelEcho
        {
            get
            {
                return ResourceManager.GetString("LabelEcho", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data source:.
        /// </summary>
        internal static string LabelEventDataSourceColon
        {
            get
            {
                return ResourceManager.GetString("LabelEventDataSourceColon", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expression:.
        /// </summary>
        internal static string LabelEventExpressionColon
        {
            get
            {
                return ResourceManager.GetString("LabelEventExpressionColon", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expression type:.
        /// </summary>
        internal static string LabelEventExpressionTypeColon
        {
            get
            {
                return ResourceManager.GetString("LabelEventExpressionTypeColon", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event name:.
        /// </summary>
        internal static string LabelEventNameColon
        {
            get
            {
                return ResourceManager.GetString("LabelEventNameColon", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Priority number:.
        /// </summary>
        internal static string LabelEventPriorityColon
        {
            get
            {
                return ResourceManager.GetString("LabelEventPriorityColon", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Send generic events with arbitrary content. The messages received by this Event Server will be compared with the expressions for all Generic Event sources.
        ///Matching messages will raise the specific event. Delimiter in the arbitrary text is :{;}:
        ///Example: Test:{;}:123.
        ///New event: 
        ///Name: TestEvent
        ///Expression: Test* {;} * 123.
        ///GE rules are in form ""expression"" AND (""expression"" OR ""expression"") with a limit of 200 characters and 100 comparison elements.
        ///Ordering of ""expressions"" will create OR expressions as all order combinations will be checked.
        ///GE rules will use the expressions for the generic events from left to right.
        ///For example: Name: TestEvent2
        ///Expression: ""Star* {;} * 456"" AND (""* 123"" OR ""*geteverythingbutme"").
        ///Note that the GE rules are asynchronous to the events (meaning combinations of events from different devices will work).
        ///Send using the following IP address and port, or manual enter IP address and port.
        ///Note that the generic rules service option dialog is used to configure TCP protocol, IP address and ports. Make sure the selection is correct.
        ///The generic rules service option dialog default protocol is TCP.
        ///Generic event source can be removed. It fails if there are events configured using it.
        ///Generic event source can not be removed during ongoing test event. Cancel the test event to enable the removal.
        /// </summary>
        internal static string LabelGenericEventString
        {
            get
            {
                return ResourceManager.GetString("LabelGenericEventString", resourceCulture);
            }
        }

        internal static string LabelInvalidItem
        {
            get
            {
                return ResourceManager.GetString("LabelInvalidItem", resourceCulture);
            }
        }

        internal static string LabelInvalidItemCaption
        {
            get
            {
                return ResourceManager.GetString("LabelInvalidItemCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use Up/Down arrow or mouse for navigation. Click on [+] sign to show Send tab with following information. Click on sample string to select.
        /// </summary>
        internal static string LabelTestEventString
        {
            get
            {
                return ResourceManager.GetString("LabelTestEventString", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Local:.
        /// </summary>
        internal static string LocalColon
        {
            get
            {
                return ResourceManager.GetString("LocalColon", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        internal static string NameColon
        {
            get
            {
                return ResourceManager.GetString("NameColon", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        internal static string No
        {
            get
            {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No Access.
        /// </summary>
        internal static string NoAccess
        {
            get
            {
                return ResourceManager.GetString("NoAccess", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No data source selected.
        /// </summary>
        internal static string NoDataSource
        {
            get
            {
                return ResourceManager.GetString("NoDataSource", resourceCulture);
            }
        }

        internal static string NoEventServerRegistered
        {
            get
            {
                return ResourceManager.GetString("NoEventServerRegistered", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Port.
        /// </summary>
        internal static string Port
        {
            get
            {
                return ResourceManager.GetString("Port", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Priority.
        /// </summary>
        internal static string Priority
        {
            get
            {
                return ResourceManager.GetString("Priority", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Properties: .
        /// </summary>
        internal static string PropertyHeading
        {
            get
            {
                return ResourceManager.GetString("PropertyHeading", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Protocol.
        /// </summary>
        internal static string ProtocolKey
        {
            get
            {
                return ResourceManager.GetString("ProtocolKey", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Regular expressions versions.
        /// </summary>
        internal static string RegularExpression
        {
            get
            {
                return ResourceManager.GetString("RegularExpression", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use the expressions for the generic events in the Rules service..
        /// </summary>
        internal static string SampleEventString
        {
            get
            {
                return ResourceManager.GetString("SampleEventString", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Selected data source is not enabled.
        /// </summary>
        internal static string SelectedDataSourceNotEnabled
        {
            get
            {
                return ResourceManager.GetString("SelectedDataSourceNotEnabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expression ({0}) matches text: &lt;{1}&gt;.
        /// </summary>
        internal static string TextEventMatch
        {
            get
            {
                return ResourceManager.GetString("TextEventMatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expression ({0}) does not match text: &lt;{1}&gt;.
        /// </summary>
        internal static string TextEventNoMatch
        {
            get
            {
                return ResourceManager.GetString("TextEventNoMatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        internal static string Yes
        {
            get
            {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
