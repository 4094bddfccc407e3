namespace VideoOS.Common.Proxy.Server {
    using WcfInterface = VideoOS.Shared.ServerAPI.WCF.Interface;
    using ServerApiInterface = VideoOS.Shared.ServerAPI.Interface.ServerAPI;

    // The WCF decorator's client profile and marked data calls return these SOAP data classes as the
    // WCF interface set's data; the retention types of both sets number their values alike.
    public partial class ClientProfileSetting : WcfInterface.IClientProfileSetting {
    }

    public partial class ClientProfile : WcfInterface.IClientProfile {

        WcfInterface.IClientProfileSetting[] WcfInterface.IClientProfile.ClientProfileSettings {
            get { return ClientProfileSettings; }
            set { ClientProfileSettings = (ClientProfileSetting[])value; }
        }
    }

    public partial class MarkedData : WcfInterface.IMarkedData {

        ServerApiInterface.IRetentionOption WcfInterface.IMarkedData.RetentionOption {
            get { return RetentionOption; }
            set { RetentionOption = (RetentionOption)value; }
        }
    }

    public partial class RetentionOption : ServerApiInterface.IRetentionOption {

        ServerApiInterface.RetentionOptionType ServerApiInterface.IRetentionOption.RetentionOptionType {
            get { return (ServerApiInterface.RetentionOptionType)RetentionOptionType; }
            set { RetentionOptionType = (RetentionOptionType)value; }
        }
    }
}
