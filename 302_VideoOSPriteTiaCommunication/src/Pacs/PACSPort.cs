#pragma warning disable 1591

namespace VideoOS.PriteTia.Communication.Pacs {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", ConfigurationName="VideoOS.PriteTia.Communication.Pacs.PACSPort")]
    public interface PACSPort {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetServiceCapabilities", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Capabilities")]
        VideoOS.PriteTia.Communication.Pacs.ServiceCapabilities GetServiceCapabilities();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetServiceCapabilities", ReplyAction="*")]
        System.IAsyncResult BeginGetServiceCapabilities(System.AsyncCallback callback, object asyncState);
        
        [return: System.ServiceModel.MessageParameterAttribute(Name="Capabilities")]
        VideoOS.PriteTia.Communication.Pacs.ServiceCapabilities EndGetServiceCapabilities(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessPointInfoList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="NextStartReference")]
        VideoOS.PriteTia.Communication.Pacs.GetAccessPointInfoListResponse GetAccessPointInfoList(VideoOS.PriteTia.Communication.Pacs.GetAccessPointInfoListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessPointInfoList", ReplyAction="*")]
        System.IAsyncResult BeginGetAccessPointInfoList(VideoOS.PriteTia.Communication.Pacs.GetAccessPointInfoListRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAccessPointInfoListResponse EndGetAccessPointInfoList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessPointInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="AccessPointInfo")]
        VideoOS.PriteTia.Communication.Pacs.GetAccessPointInfoResponse GetAccessPointInfo(VideoOS.PriteTia.Communication.Pacs.GetAccessPointInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessPointInfo", ReplyAction="*")]
        System.IAsyncResult BeginGetAccessPointInfo(VideoOS.PriteTia.Communication.Pacs.GetAccessPointInfoRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAccessPointInfoResponse EndGetAccessPointInfo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAreaInfoList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="NextStartReference")]
        VideoOS.PriteTia.Communication.Pacs.GetAreaInfoListResponse GetAreaInfoList(VideoOS.PriteTia.Communication.Pacs.GetAreaInfoListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAreaInfoList", ReplyAction="*")]
        System.IAsyncResult BeginGetAreaInfoList(VideoOS.PriteTia.Communication.Pacs.GetAreaInfoListRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAreaInfoListResponse EndGetAreaInfoList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAreaInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="AreaInfo")]
        VideoOS.PriteTia.Communication.Pacs.GetAreaInfoResponse GetAreaInfo(VideoOS.PriteTia.Communication.Pacs.GetAreaInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAreaInfo", ReplyAction="*")]
        System.IAsyncResult BeginGetAreaInfo(VideoOS.PriteTia.Communication.Pacs.GetAreaInfoRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAreaInfoResponse EndGetAreaInfo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessPointState", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="AccessPointState")]
        VideoOS.PriteTia.Communication.Pacs.AccessPointState GetAccessPointState(string Token);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessPointState", ReplyAction="*")]
        System.IAsyncResult BeginGetAccessPointState(string Token, System.AsyncCallback callback, object asyncState);
        
        [return: System.ServiceModel.MessageParameterAttribute(Name="AccessPointState")]
        VideoOS.PriteTia.Communication.Pacs.AccessPointState EndGetAccessPointState(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/EnableAccessPoint", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        void EnableAccessPoint(string Token);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/EnableAccessPoint", ReplyAction="*")]
        System.IAsyncResult BeginEnableAccessPoint(string Token, System.AsyncCallback callback, object asyncState);
        
        void EndEnableAccessPoint(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/DisableAccessPoint", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        void DisableAccessPoint(string Token);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/DisableAccessPoint", ReplyAction="*")]
        System.IAsyncResult BeginDisableAccessPoint(string Token, System.AsyncCallback callback, object asyncState);
        
        void EndDisableAccessPoint(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/ExternalAuthorization", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        void ExternalAuthorization(
                    string AccessPointToken, 
                    string CredentialToken, 
                    string Reason, 
                    VideoOS.PriteTia.Communication.Pacs.Decision Decision);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/ExternalAuthorization", ReplyAction="*")]
        System.IAsyncResult BeginExternalAuthorization(string AccessPointToken, string CredentialToken, string Reason, VideoOS.PriteTia.Communication.Pacs.Decision Decision, System.AsyncCallback callback, object asyncState);
        
        void EndExternalAuthorization(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessPointList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="NextStartReference")]
        VideoOS.PriteTia.Communication.Pacs.GetAccessPointListResponse GetAccessPointList(VideoOS.PriteTia.Communication.Pacs.GetAccessPointListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessPointList", ReplyAction="*")]
        System.IAsyncResult BeginGetAccessPointList(VideoOS.PriteTia.Communication.Pacs.GetAccessPointListRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAccessPointListResponse EndGetAccessPointList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessPoint", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="AccessPoint")]
        VideoOS.PriteTia.Communication.Pacs.GetAccessPointResponse GetAccessPoint(VideoOS.PriteTia.Communication.Pacs.GetAccessPointRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessPoint", ReplyAction="*")]
        System.IAsyncResult BeginGetAccessPoint(VideoOS.PriteTia.Communication.Pacs.GetAccessPointRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAccessPointResponse EndGetAccessPoint(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/SetAccessPoint", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Token")]
        VideoOS.PriteTia.Communication.Pacs.SetAccessPointResponse SetAccessPoint(VideoOS.PriteTia.Communication.Pacs.SetAccessPointRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/SetAccessPoint", ReplyAction="*")]
        System.IAsyncResult BeginSetAccessPoint(VideoOS.PriteTia.Communication.Pacs.SetAccessPointRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.SetAccessPointResponse EndSetAccessPoint(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/RemoveAccessPoint", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        VideoOS.PriteTia.Communication.Pacs.RemoveAccessPointResponse RemoveAccessPoint(VideoOS.PriteTia.Communication.Pacs.RemoveAccessPointRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/RemoveAccessPoint", ReplyAction="*")]
        System.IAsyncResult BeginRemoveAccessPoint(VideoOS.PriteTia.Communication.Pacs.RemoveAccessPointRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.RemoveAccessPointResponse EndRemoveAccessPoint(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAreaList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="NextStartReference")]
        VideoOS.PriteTia.Communication.Pacs.GetAreaListResponse GetAreaList(VideoOS.PriteTia.Communication.Pacs.GetAreaListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAreaList", ReplyAction="*")]
        System.IAsyncResult BeginGetAreaList(VideoOS.PriteTia.Communication.Pacs.GetAreaListRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAreaListResponse EndGetAreaList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetArea", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Area")]
        VideoOS.PriteTia.Communication.Pacs.GetAreaResponse GetArea(VideoOS.PriteTia.Communication.Pacs.GetAreaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetArea", ReplyAction="*")]
        System.IAsyncResult BeginGetArea(VideoOS.PriteTia.Communication.Pacs.GetAreaRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAreaResponse EndGetArea(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/SetArea", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Token")]
        VideoOS.PriteTia.Communication.Pacs.SetAreaResponse SetArea(VideoOS.PriteTia.Communication.Pacs.SetAreaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/SetArea", ReplyAction="*")]
        System.IAsyncResult BeginSetArea(VideoOS.PriteTia.Communication.Pacs.SetAreaRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.SetAreaResponse EndSetArea(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/RemoveArea", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        VideoOS.PriteTia.Communication.Pacs.RemoveAreaResponse RemoveArea(VideoOS.PriteTia.Communication.Pacs.RemoveAreaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/RemoveArea", ReplyAction="*")]
        System.IAsyncResult BeginRemoveArea(VideoOS.PriteTia.Communication.Pacs.RemoveAreaRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.RemoveAreaResponse EndRemoveArea(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessControllerInfoList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="NextStartReference")]
        VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoListResponse GetAccessControllerInfoList(VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessControllerInfoList", ReplyAction="*")]
        System.IAsyncResult BeginGetAccessControllerInfoList(VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoListRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoListResponse EndGetAccessControllerInfoList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessControllerInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="AccessControllerInfo")]
        VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoResponse GetAccessControllerInfo(VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessControllerInfo", ReplyAction="*")]
        System.IAsyncResult BeginGetAccessControllerInfo(VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoResponse EndGetAccessControllerInfo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessControllerList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="NextStartReference")]
        VideoOS.PriteTia.Communication.Pacs.GetAccessControllerListResponse GetAccessControllerList(VideoOS.PriteTia.Communication.Pacs.GetAccessControllerListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessControllerList", ReplyAction="*")]
        System.IAsyncResult BeginGetAccessControllerList(VideoOS.PriteTia.Communication.Pacs.GetAccessControllerListRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAccessControllerListResponse EndGetAccessControllerList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessController", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="AccessController")]
        VideoOS.PriteTia.Communication.Pacs.GetAccessControllerResponse GetAccessController(VideoOS.PriteTia.Communication.Pacs.GetAccessControllerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessController", ReplyAction="*")]
        System.IAsyncResult BeginGetAccessController(VideoOS.PriteTia.Communication.Pacs.GetAccessControllerRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAccessControllerResponse EndGetAccessController(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/SetAccessController", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Token")]
        VideoOS.PriteTia.Communication.Pacs.SetAccessControllerResponse SetAccessController(VideoOS.PriteTia.Communication.Pacs.SetAccessControllerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/SetAccessController", ReplyAction="*")]
        System.IAsyncResult BeginSetAccessController(VideoOS.PriteTia.Communication.Pacs.SetAccessControllerRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.SetAccessControllerResponse EndSetAccessController(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/RemoveAccessController", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        VideoOS.PriteTia.Communication.Pacs.RemoveAccessControllerResponse RemoveAccessController(VideoOS.PriteTia.Communication.Pacs.RemoveAccessControllerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/RemoveAccessController", ReplyAction="*")]
        System.IAsyncResult BeginRemoveAccessController(VideoOS.PriteTia.Communication.Pacs.RemoveAccessControllerRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.RemoveAccessControllerResponse EndRemoveAccessController(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetStandardAttributeList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Attribute")]
        VideoOS.PriteTia.Communication.Pacs.GetStandardAttributeListResponse GetStandardAttributeList(VideoOS.PriteTia.Communication.Pacs.GetStandardAttributeListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetStandardAttributeList", ReplyAction="*")]
        System.IAsyncResult BeginGetStandardAttributeList(VideoOS.PriteTia.Communication.Pacs.GetStandardAttributeListRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetStandardAttributeListResponse EndGetStandardAttributeList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetVendorAttributeList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Attribute")]
        VideoOS.PriteTia.Communication.Pacs.GetVendorAttributeListResponse GetVendorAttributeList(VideoOS.PriteTia.Communication.Pacs.GetVendorAttributeListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetVendorAttributeList", ReplyAction="*")]
        System.IAsyncResult BeginGetVendorAttributeList(VideoOS.PriteTia.Communication.Pacs.GetVendorAttributeListRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetVendorAttributeListResponse EndGetVendorAttributeList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/VerifyRequest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="AccessGranted")]
        VideoOS.PriteTia.Communication.Pacs.VerifyRequestResponse VerifyRequest(VideoOS.PriteTia.Communication.Pacs.VerifyRequestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/VerifyRequest", ReplyAction="*")]
        System.IAsyncResult BeginVerifyRequest(VideoOS.PriteTia.Communication.Pacs.VerifyRequestRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.VerifyRequestResponse EndVerifyRequest(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/RequestAccess", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="AccessGranted")]
        VideoOS.PriteTia.Communication.Pacs.RequestAccessResponse RequestAccess(VideoOS.PriteTia.Communication.Pacs.RequestAccessRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/RequestAccess", ReplyAction="*")]
        System.IAsyncResult BeginRequestAccess(VideoOS.PriteTia.Communication.Pacs.RequestAccessRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.RequestAccessResponse EndRequestAccess(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetCredentialInfoList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="NextStartReference")]
        VideoOS.PriteTia.Communication.Pacs.GetCredentialInfoListResponse GetCredentialInfoList(VideoOS.PriteTia.Communication.Pacs.GetCredentialInfoListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetCredentialInfoList", ReplyAction="*")]
        System.IAsyncResult BeginGetCredentialInfoList(VideoOS.PriteTia.Communication.Pacs.GetCredentialInfoListRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetCredentialInfoListResponse EndGetCredentialInfoList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetCredentialInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="CredentialInfo")]
        VideoOS.PriteTia.Communication.Pacs.GetCredentialInfoResponse GetCredentialInfo(VideoOS.PriteTia.Communication.Pacs.GetCredentialInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetCredentialInfo", ReplyAction="*")]
        System.IAsyncResult BeginGetCredentialInfo(VideoOS.PriteTia.Communication.Pacs.GetCredentialInfoRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetCredentialInfoResponse EndGetCredentialInfo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/EnableCredential", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        void EnableCredential(string Token);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/EnableCredential", ReplyAction="*")]
        System.IAsyncResult BeginEnableCredential(string Token, System.AsyncCallback callback, object asyncState);
        
        void EndEnableCredential(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/DisableCredential", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        void DisableCredential(string Token, VideoOS.PriteTia.Communication.Pacs.CredentialStatusEnum Status);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/DisableCredential", ReplyAction="*")]
        System.IAsyncResult BeginDisableCredential(string Token, VideoOS.PriteTia.Communication.Pacs.CredentialStatusEnum Status, System.AsyncCallback callback, object asyncState);
        
        void EndDisableCredential(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetCredentialList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="NextStartReference")]
        VideoOS.PriteTia.Communication.Pacs.GetCredentialListResponse GetCredentialList(VideoOS.PriteTia.Communication.Pacs.GetCredentialListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetCredentialList", ReplyAction="*")]
        System.IAsyncResult BeginGetCredentialList(VideoOS.PriteTia.Communication.Pacs.GetCredentialListRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetCredentialListResponse EndGetCredentialList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetCredential", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Credential")]
        VideoOS.PriteTia.Communication.Pacs.GetCredentialResponse GetCredential(VideoOS.PriteTia.Communication.Pacs.GetCredentialRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetCredential", ReplyAction="*")]
        System.IAsyncResult BeginGetCredential(VideoOS.PriteTia.Communication.Pacs.GetCredentialRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetCredentialResponse EndGetCredential(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/SetCredential", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Token")]
        VideoOS.PriteTia.Communication.Pacs.SetCredentialResponse SetCredential(VideoOS.PriteTia.Communication.Pacs.SetCredentialRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/SetCredential", ReplyAction="*")]
        System.IAsyncResult BeginSetCredential(VideoOS.PriteTia.Communication.Pacs.SetCredentialRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.SetCredentialResponse EndSetCredential(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/RemoveCredential", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        VideoOS.PriteTia.Communication.Pacs.RemoveCredentialResponse RemoveCredential(VideoOS.PriteTia.Communication.Pacs.RemoveCredentialRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/RemoveCredential", ReplyAction="*")]
        System.IAsyncResult BeginRemoveCredential(VideoOS.PriteTia.Communication.Pacs.RemoveCredentialRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.RemoveCredentialResponse EndRemoveCredential(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessProfileInfoList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="NextStartReference")]
        VideoOS.PriteTia.Communication.Pacs.GetAccessProfileInfoListResponse GetAccessProfileInfoList(VideoOS.PriteTia.Communication.Pacs.GetAccessProfileInfoListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessProfileInfoList", ReplyAction="*")]
        System.IAsyncResult BeginGetAccessProfileInfoList(VideoOS.PriteTia.Communication.Pacs.GetAccessProfileInfoListRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAccessProfileInfoListResponse EndGetAccessProfileInfoList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessProfileInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="AccessProfileInfo")]
        VideoOS.PriteTia.Communication.Pacs.GetAccessProfileInfoResponse GetAccessProfileInfo(VideoOS.PriteTia.Communication.Pacs.GetAccessProfileInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessProfileInfo", ReplyAction="*")]
        System.IAsyncResult BeginGetAccessProfileInfo(VideoOS.PriteTia.Communication.Pacs.GetAccessProfileInfoRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAccessProfileInfoResponse EndGetAccessProfileInfo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessProfileList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="NextStartReference")]
        VideoOS.PriteTia.Communication.Pacs.GetAccessProfileListResponse GetAccessProfileList(VideoOS.PriteTia.Communication.Pacs.GetAccessProfileListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessProfileList", ReplyAction="*")]
        System.IAsyncResult BeginGetAccessProfileList(VideoOS.PriteTia.Communication.Pacs.GetAccessProfileListRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAccessProfileListResponse EndGetAccessProfileList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessProfile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="AccessProfile")]
        VideoOS.PriteTia.Communication.Pacs.GetAccessProfileResponse GetAccessProfile(VideoOS.PriteTia.Communication.Pacs.GetAccessProfileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAccessProfile", ReplyAction="*")]
        System.IAsyncResult BeginGetAccessProfile(VideoOS.PriteTia.Communication.Pacs.GetAccessProfileRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAccessProfileResponse EndGetAccessProfile(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/SetAccessProfile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Token")]
        VideoOS.PriteTia.Communication.Pacs.SetAccessProfileResponse SetAccessProfile(VideoOS.PriteTia.Communication.Pacs.SetAccessProfileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/SetAccessProfile", ReplyAction="*")]
        System.IAsyncResult BeginSetAccessProfile(VideoOS.PriteTia.Communication.Pacs.SetAccessProfileRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.SetAccessProfileResponse EndSetAccessProfile(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/RemoveAccessProfile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        VideoOS.PriteTia.Communication.Pacs.RemoveAccessProfileResponse RemoveAccessProfile(VideoOS.PriteTia.Communication.Pacs.RemoveAccessProfileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/RemoveAccessProfile", ReplyAction="*")]
        System.IAsyncResult BeginRemoveAccessProfile(VideoOS.PriteTia.Communication.Pacs.RemoveAccessProfileRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.RemoveAccessProfileResponse EndRemoveAccessProfile(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAuthenticationProfileInfoList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="NextStartReference")]
        VideoOS.PriteTia.Communication.Pacs.GetAuthenticationProfileInfoListResponse GetAuthenticationProfileInfoList(VideoOS.PriteTia.Communication.Pacs.GetAuthenticationProfileInfoListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAuthenticationProfileInfoList", ReplyAction="*")]
        System.IAsyncResult BeginGetAuthenticationProfileInfoList(VideoOS.PriteTia.Communication.Pacs.GetAuthenticationProfileInfoListRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAuthenticationProfileInfoListResponse EndGetAuthenticationProfileInfoList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAuthenticationProfileInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="AuthenticationProfileInfo")]
        VideoOS.PriteTia.Communication.Pacs.GetAuthenticationProfileInfoResponse GetAuthenticationProfileInfo(VideoOS.PriteTia.Communication.Pacs.GetAuthenticationProfileInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAuthenticationProfileInfo", ReplyAction="*")]
        System.IAsyncResult BeginGetAuthenticationProfileInfo(VideoOS.PriteTia.Communication.Pacs.GetAuthenticationProfileInfoRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAuthenticationProfileInfoResponse EndGetAuthenticationProfileInfo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAuthenticationProfileList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="NextStartReference")]
        VideoOS.PriteTia.Communication.Pacs.GetAuthenticationProfileListResponse GetAuthenticationProfileList(VideoOS.PriteTia.Communication.Pacs.GetAuthenticationProfileListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAuthenticationProfileList", ReplyAction="*")]
        System.IAsyncResult BeginGetAuthenticationProfileList(VideoOS.PriteTia.Communication.Pacs.GetAuthenticationProfileListRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAuthenticationProfileListResponse EndGetAuthenticationProfileList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAuthenticationProfile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="AuthenticationProfile")]
        VideoOS.PriteTia.Communication.Pacs.GetAuthenticationProfileResponse GetAuthenticationProfile(VideoOS.PriteTia.Communication.Pacs.GetAuthenticationProfileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetAuthenticationProfile", ReplyAction="*")]
        System.IAsyncResult BeginGetAuthenticationProfile(VideoOS.PriteTia.Communication.Pacs.GetAuthenticationProfileRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetAuthenticationProfileResponse EndGetAuthenticationProfile(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/SetAuthenticationProfile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Token")]
        VideoOS.PriteTia.Communication.Pacs.SetAuthenticationProfileResponse SetAuthenticationProfile(VideoOS.PriteTia.Communication.Pacs.SetAuthenticationProfileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/SetAuthenticationProfile", ReplyAction="*")]
        System.IAsyncResult BeginSetAuthenticationProfile(VideoOS.PriteTia.Communication.Pacs.SetAuthenticationProfileRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.SetAuthenticationProfileResponse EndSetAuthenticationProfile(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/RemoveAuthenticationProfile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        VideoOS.PriteTia.Communication.Pacs.RemoveAuthenticationProfileResponse RemoveAuthenticationProfile(VideoOS.PriteTia.Communication.Pacs.RemoveAuthenticationProfileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/RemoveAuthenticationProfile", ReplyAction="*")]
        System.IAsyncResult BeginRemoveAuthenticationProfile(VideoOS.PriteTia.Communication.Pacs.RemoveAuthenticationProfileRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.RemoveAuthenticationProfileResponse EndRemoveAuthenticationProfile(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetIdMatchOperators", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="IdMatchOperator")]
        VideoOS.PriteTia.Communication.Pacs.GetIdMatchOperatorsResponse GetIdMatchOperators(VideoOS.PriteTia.Communication.Pacs.GetIdMatchOperatorsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetIdMatchOperators", ReplyAction="*")]
        System.IAsyncResult BeginGetIdMatchOperators(VideoOS.PriteTia.Communication.Pacs.GetIdMatchOperatorsRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetIdMatchOperatorsResponse EndGetIdMatchOperators(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetRuleOperators", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="RuleOperator")]
        VideoOS.PriteTia.Communication.Pacs.GetRuleOperatorsResponse GetRuleOperators(VideoOS.PriteTia.Communication.Pacs.GetRuleOperatorsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/accesscontrol/wsdl/GetRuleOperators", ReplyAction="*")]
        System.IAsyncResult BeginGetRuleOperators(VideoOS.PriteTia.Communication.Pacs.GetRuleOperatorsRequest request, System.AsyncCallback callback, object asyncState);
        
        VideoOS.PriteTia.Communication.Pacs.GetRuleOperatorsResponse EndGetRuleOperators(System.IAsyncResult result);
    }
}

#pragma warning restore 1591
