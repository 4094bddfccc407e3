namespace Calbevia.AxWrapper.ServerCommand
{
    using System.Diagnostics;
    using System.ServiceModel;
    using System;
    using VideoOS.Platform.SDK.Proxy.Server;


    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="BookmarkUpdate", WrapperNamespace="http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped=true)]
    internal partial class BookmarkUpdateRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=0)]
        public string token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=1)]
        public System.Guid bookmarkId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=2)]
        public System.Guid deviceId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=3)]
        public System.DateTime timeBegin;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=4)]
        public System.DateTime timeTrigged;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=5)]
        public System.DateTime timeEnd;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=6)]
        public string reference;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=7)]
        public string header;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=8)]
        public string description;

        public BookmarkUpdateRequest()
        {
        }
        
        public BookmarkUpdateRequest(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description)
        {
            this.token = token;
            this.bookmarkId = bookmarkId;
            this.deviceId = deviceId;
            this.timeBegin = timeBegin;
            this.timeTrigged = timeTrigged;
            this.timeEnd = timeEnd;
            this.reference = reference;
            this.header = header;
            this.description = description;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="BookmarkDelete", WrapperNamespace="http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped=true)]
    internal partial class BookmarkDeleteRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=0)]
        public string token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=1)]
        public System.Guid bookmarkId;

        public BookmarkDeleteRequest()
        {
        }
        
        public BookmarkDeleteRequest(string token, System.Guid bookmarkId)
        {
            this.token = token;
            this.bookmarkId = bookmarkId;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="BookmarkGet", WrapperNamespace="http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped=true)]
    internal partial class BookmarkGetRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=0)]
        public string token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=1)]
        public System.Guid bookmarkId;

        public BookmarkGetRequest()
        {
        }
        
        public BookmarkGetRequest(string token, System.Guid bookmarkId)
        {
            this.token = token;
            this.bookmarkId = bookmarkId;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="BookmarkSearchTime", WrapperNamespace="http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped=true)]
    internal partial class BookmarkSearchTimeRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=0)]
        public string token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=1)]
        public System.DateTime time;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=2)]
        public TimeDuration timeLimit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=3)]
        public int countLimit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=4)]
        public MediaDeviceType[] deviceTypes;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=5)]
        public System.Guid[] optDeviceIds;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=6)]
        public string[] optUsers;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=7)]
        public string optSearchStr;

        public BookmarkSearchTimeRequest()
        {
        }
        
        public BookmarkSearchTimeRequest(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            this.token = token;
            this.time = time;
            this.timeLimit = timeLimit;
            this.countLimit = countLimit;
            this.deviceTypes = deviceTypes;
            this.optDeviceIds = optDeviceIds;
            this.optUsers = optUsers;
            this.optSearchStr = optSearchStr;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="BookmarkSearchTimeResponse", WrapperNamespace="http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped=true)]
    internal partial class BookmarkSearchTimeResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=0)]
        public Bookmark[] BookmarkSearchTimeResult;

        public BookmarkSearchTimeResponse()
        {
        }
        
        public BookmarkSearchTimeResponse(Bookmark[] BookmarkSearchTimeResult)
        {
            this.BookmarkSearchTimeResult = BookmarkSearchTimeResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="BookmarkSearchFromBookmark", WrapperNamespace="http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped=true)]
    internal partial class BookmarkSearchFromBookmarkRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=0)]
        public string token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=1)]
        public System.Guid fromBookmarkId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=2)]
        public TimeDuration timeLimit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=3)]
        public int countLimit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=4)]
        public MediaDeviceType[] deviceTypes;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=5)]
        public System.Guid[] optDeviceIds;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=6)]
        public string[] optUsers;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=7)]
        public string optSearchStr;

        public BookmarkSearchFromBookmarkRequest()
        {
        }
        
        public BookmarkSearchFromBookmarkRequest(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            this.token = token;
            this.fromBookmarkId = fromBookmarkId;
            this.timeLimit = timeLimit;
            this.countLimit = countLimit;
            this.deviceTypes = deviceTypes;
            this.optDeviceIds = optDeviceIds;
            this.optUsers = optUsers;
            this.optSearchStr = optSearchStr;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="BookmarkSearchFromBookmarkResponse", WrapperNamespace="http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped=true)]
    internal partial class BookmarkSearchFromBookmarkResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=0)]
        public Bookmark[] BookmarkSearchFromBookmarkResult;

        public BookmarkSearchFromBookmarkResponse()
        {
        }
        
        public BookmarkSearchFromBookmarkResponse(Bookmark[] BookmarkSearchFromBookmarkResult)
        {
            this.BookmarkSearchFromBookmarkResult = BookmarkSearchFromBookmarkResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetClientProfile", WrapperNamespace="http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped=true)]
    internal partial class GetClientProfileRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=0)]
        public string token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=1)]
        public bool withSetting;

        public GetClientProfileRequest()
        {
        }
        
        public GetClientProfileRequest(string token, bool withSetting)
        {
            this.token = token;
            this.withSetting = withSetting;
        }
    }
}
