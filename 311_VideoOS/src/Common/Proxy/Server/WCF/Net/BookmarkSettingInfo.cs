namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    ///<summary>
    /// Information about the bookmark settings
    ///</summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "BookmarkSettingInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class BookmarkSettingInfo : object, VideoOS.Platform.SDK.Interface.IBookmarkSettingInfo
    {
        private int DefaultPostTimeSecField;

        private int DefaultPreTimeSecField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DefaultPostTimeSec
        {
            get
            {
                return DefaultPostTimeSecField;
            }
            set
            {
                DefaultPostTimeSecField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DefaultPreTimeSec
        {
            get
            {
                return DefaultPreTimeSecField;
            }
            set
            {
                DefaultPreTimeSecField = value;
            }
        }
    }
}
