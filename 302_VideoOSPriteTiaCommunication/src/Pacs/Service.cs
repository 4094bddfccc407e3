using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;
namespace VideoOS.PriteTia.Communication.Pacs {
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="GetAccessPointInfoList", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    public class GetAccessPointInfoListRequest {
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public int Limit;
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public string StartReference;
        
        public GetAccessPointInfoListRequest() {
        }
        
        public GetAccessPointInfoListRequest(int Limit, string StartReference) {
            this.Limit = Limit;
            this.StartReference = StartReference;
        }
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="GetAccessPointInfoListResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    public class GetAccessPointInfoListResponse {
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public string NextStartReference;
        
        [XmlElement("AccessPointInfo")]
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public VideoOS.PriteTia.Communication.Pacs.AccessPointInfo[] AccessPointInfo;
        
        public GetAccessPointInfoListResponse() {
        }
        
        public GetAccessPointInfoListResponse(string NextStartReference, VideoOS.PriteTia.Communication.Pacs.AccessPointInfo[] AccessPointInfo) {
            this.NextStartReference = NextStartReference;
            this.AccessPointInfo = AccessPointInfo;
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="GetAreaInfoList", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    public class GetAreaInfoListRequest {
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public int Limit;
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public string StartReference;
        
        public GetAreaInfoListRequest() {
        }
        
        public GetAreaInfoListRequest(int Limit, string StartReference) {
            this.Limit = Limit;
            this.StartReference = StartReference;
        }
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="GetAreaInfoListResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    public class GetAreaInfoListResponse {
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public string NextStartReference;
        
        [XmlElement("AreaInfo")]
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public VideoOS.PriteTia.Communication.Pacs.AreaInfo[] AreaInfo;

        public GetAreaInfoListResponse() {
        }

        public GetAreaInfoListResponse(string NextStartReference, VideoOS.PriteTia.Communication.Pacs.AreaInfo[] AreaInfo) {
            this.NextStartReference = NextStartReference;
            this.AreaInfo = AreaInfo;
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="GetAccessPointList", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    public class GetAccessPointListRequest {
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public int Limit;
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public string StartReference;
        
        public GetAccessPointListRequest() {
        }
        
        public GetAccessPointListRequest(int Limit, string StartReference) {
            this.Limit = Limit;
            this.StartReference = StartReference;
        }
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="GetAccessPointListResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    public class GetAccessPointListResponse {
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public string NextStartReference;
        
        [XmlElement("AccessPoint")]
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public VideoOS.PriteTia.Communication.Pacs.AccessPoint[] AccessPoint;
        
        public GetAccessPointListResponse() {
        }
        
        public GetAccessPointListResponse(string NextStartReference, VideoOS.PriteTia.Communication.Pacs.AccessPoint[] AccessPoint) {
            this.NextStartReference = NextStartReference;
            this.AccessPoint = AccessPoint;
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="GetAccessPoint", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    public class GetAccessPointRequest {
        
        [XmlElement("Token")]
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public string[] Token;
        
        public GetAccessPointRequest() {
        }
        
        public GetAccessPointRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="GetAccessPointResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    public class GetAccessPointResponse {

        [XmlElement("AccessPoint")]
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public VideoOS.PriteTia.Communication.Pacs.AccessPoint[] AccessPoint;

        public GetAccessPointResponse() {
        }
        
        public GetAccessPointResponse(VideoOS.PriteTia.Communication.Pacs.AccessPoint[] AccessPoint) {
            this.AccessPoint = AccessPoint;
        }
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="SetAccessPointResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    public class SetAccessPointResponse {
        
        [XmlElement("Token")]
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public string[] Token;
        
        public SetAccessPointResponse() {
        }
        
        public SetAccessPointResponse(string[] Token) {
            this.Token = Token;
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="GetAreaList", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    public class GetAreaListRequest {
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public int Limit;
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public string StartReference;
        
        public GetAreaListRequest() {
        }
        
        public GetAreaListRequest(int Limit, string StartReference) {
            this.Limit = Limit;
            this.StartReference = StartReference;
        }
    }
    
    [MessageContractAttribute(WrapperName="GetAreaListResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GetAreaListResponse {
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public string NextStartReference;
        
        [XmlElement("Area")]
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public VideoOS.PriteTia.Communication.Pacs.Area[] Area;
        
        public GetAreaListResponse() {
        }
        
        public GetAreaListResponse(string NextStartReference, VideoOS.PriteTia.Communication.Pacs.Area[] Area) {
            this.NextStartReference = NextStartReference;
            this.Area = Area;
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="GetArea", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GetAreaRequest {
        
        [XmlElement("Token")]
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public string[] Token;
        
        public GetAreaRequest() {
        }
        
        public GetAreaRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="GetAreaResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    public class GetAreaResponse {
        
        [XmlElement("Area")]
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public VideoOS.PriteTia.Communication.Pacs.Area[] Area;
        
        public GetAreaResponse() {
        }
        
        public GetAreaResponse(VideoOS.PriteTia.Communication.Pacs.Area[] Area) {
            this.Area = Area;
        }
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="RemoveArea", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class RemoveAreaRequest {
        
        [XmlElement("Token")]
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public string[] Token;
        
        public RemoveAreaRequest() {
        }
        
        public RemoveAreaRequest(string[] Token) {
            this.Token = Token;
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="GetAccessControllerInfoList", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    public class GetAccessControllerInfoListRequest {
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public int Limit;
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public string StartReference;
        
        public GetAccessControllerInfoListRequest() {
        }
        
        public GetAccessControllerInfoListRequest(int Limit, string StartReference) {
            this.Limit = Limit;
            this.StartReference = StartReference;
        }
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="GetAccessControllerInfoListResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    public class GetAccessControllerInfoListResponse {
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public string NextStartReference;
        
        [XmlElement("AccessControllerInfo")]
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public VideoOS.PriteTia.Communication.Pacs.AccessControllerInfo[] AccessControllerInfo;
        
        public GetAccessControllerInfoListResponse() {
        }
        
        public GetAccessControllerInfoListResponse(string NextStartReference, VideoOS.PriteTia.Communication.Pacs.AccessControllerInfo[] AccessControllerInfo) {
            this.NextStartReference = NextStartReference;
            this.AccessControllerInfo = AccessControllerInfo;
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="GetAccessControllerList", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    public class GetAccessControllerListRequest {
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public int Limit;
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public string StartReference;
        
        public GetAccessControllerListRequest() {
        }
        
        public GetAccessControllerListRequest(int Limit, string StartReference) {
            this.Limit = Limit;
            this.StartReference = StartReference;
        }
    }
    
    [MessageContractAttribute(WrapperName="GetAccessControllerListResponse", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GetAccessControllerListResponse {
        
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public string NextStartReference;
        
        [XmlElement("AccessController")]
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=1)]
        public VideoOS.PriteTia.Communication.Pacs.AccessController[] AccessController;
        
        public GetAccessControllerListResponse() {
        }
        
        public GetAccessControllerListResponse(string NextStartReference, VideoOS.PriteTia.Communication.Pacs.AccessController[] AccessController) {
            this.NextStartReference = NextStartReference;
            this.AccessController = AccessController;
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="GetAccessController", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    public class GetAccessControllerRequest {
        
        [XmlElement("Token")]
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public string[] Token;
        
        public GetAccessControllerRequest() {
        }
        
        public GetAccessControllerRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="SetAccessController", WrapperNamespace="http://www.onvif.org/ver10/accesscontrol/wsdl", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    public class SetAccessControllerRequest {
        
        [XmlElement("AccessController")]
        [MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl", Order=0)]
        public VideoOS.PriteTia.Communication.Pacs.AccessController[] AccessController;
        
        public SetAccessControllerRequest() {
        }
        
        public SetAccessControllerRequest(VideoOS.PriteTia.Communication.Pacs.AccessController[] AccessController) {
            this.AccessController = AccessController;
        }
    }
}
