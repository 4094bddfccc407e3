/*
 * Carries the two default bookmark padding values sent inside ConfigurationInfo.BookmarkSettings.
 */
namespace VideoOS.WebService.Common.ServerCommandService {
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="BookmarkSettingInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("BookmarkSettingInfo: PreTime={DefaultPreTimeSec}, PostTime={DefaultPostTimeSec}")]
    public sealed class BookmarkSettingInfo {
        
        /// <summary>
        /// Both values are plain ints with no range check, so a zero or negative value from the
        /// server is stored as is. An element missing from the message leaves the value at 0.
        /// </summary>
        private int DefaultPreTimeSecField;
        
        private int DefaultPostTimeSecField;
        
        /// <summary>
        /// The property name is the serialized element name, so renaming it stops it from matching
        /// the server's XML.
        /// </summary>
        [DataMemberAttribute()]
        public int DefaultPreTimeSec {
            get {
                return this.DefaultPreTimeSecField;
            }
            set {
                this.DefaultPreTimeSecField = value;
            }
        }
        
        [DataMemberAttribute()]
        public int DefaultPostTimeSec {
            get {
                return this.DefaultPostTimeSecField;
            }
            set {
                this.DefaultPostTimeSecField = value;
            }
        }
    }
}
