/*
 * Gathers the string constants shared across the meta-channel: parameter names used as Param Name
 * values, authorization names with Yes and No texts, the protocol version pair, error texts, and
 * HTTP content types and methods. The class holds no state and computes nothing. Changing a value
 * changes the text both ends of the channel must agree on.
 */
using System;
using System.Xml.Serialization;
using VideoOS.Mobile.MetaChannel.CommEnties;
using System.Xml.Schema;
using VideoOS.Mobile.Enums;

namespace VideoOS.Mobile.MetaChannel
{
    public class CommunicationCommands
    {
            /// <summary>
            /// Strings in Command XML structure
            /// </summary>
            public const string PublicKey = "PublicKey";
            /// <summary>
            /// Once ConvertToDictionary has built a command's dictionaries, these names are
            /// case-sensitive keys, so lookups must use the exact text: "Username", not "UserName".
            /// </summary>
            public const string UserName = "Username";
            public const string Password = "Password";
            public const string VideoID = "VideoId";
			/// <summary>
			/// Same text as Camera.CameraIdXmlName, so a parameter and a camera attribute share the
			/// name "CameraId".
			/// </summary>
			public const string CameraId = "CameraId";
            public const string DestWidth = "DestWidth";
            public const string DestHeight = "DestHeight";
            public const string FPS = "Fps";
            public const string CompressionLvl = "ComprLevel";
            public const string ProtocolType = "Protocol";
            public const string Address = "Address";
            public const string PortNumber = "Port";
            public const string DestLeft = "DestLeft";
            public const string DestTop = "DestTop";
            public const string DestRight = "DestRight";
            public const string DestBottom = "DestBottom";
            public const string SrcLeft = "SrcLeft";
            public const string SrcTop = "SrcTop";
            public const string SrcRight = "SrcRight";
            public const string SrcBottom = "SrcBottom";
			/// <summary>
			/// Same texts as the SrcWidth and SrcHeight attributes that ViewItem writes.
			/// </summary>
			public const string SrcWidth = "SrcWidth";
			public const string SrcHeight = "SrcHeight";
            public const string SignalType = "SignalType";
            public const string MethodType = "MethodType";
            public const string KeyFramesOnly = "KeyFramesOnly";
            public const string ViewID = "ViewId";
            public const string Timeout = "Timeout";
            public const string Speed = "Speed";
            public const string SeekType = "SeekType";
            public const string Time = "Time";
            public const string Blocking = "Blocking";
			public const string BeforeTime = "BeforeTime";
			public const string BeforeCount = "BeforeCount";
			public const string AfterTime = "AfterTime";
			public const string AfterCount = "AfterCount";
			public const string SequenceType = "SeqType";
            public const string PtzMove = "PtzMove";
            public const string PtzPreset = "PtzPreset";

			/// <summary>
			/// A name and value pair. The value uses the same four-part dotted form as
			/// AssemblyInfo.Version.
			/// </summary>
			public const string ProtocolVersionName = "ProtocolVersion";
			public const string ProtocolVersionVersion = "2.0.0.0";

			/// <summary>
			/// In places the text differs from the member name; for example, AuthorizationUpstream
			/// is sent as "VideoPush". Match wire text against the values, not the names.
			/// </summary>
			public const string AuthorizationPtz = "PTZ";
			public const string AuthorizationPreset= "Preset";
			public const string AuthorizationLive = "Live";
			public const string AuthorizationPlayback = "Playback";
			public const string AuthorizationSequences = "Sequences";
			public const string AuthorizationStartRecording = "StartRecording";
			public const string AuthorizationUpstream = "VideoPush";
			public const string AuthorizationBookmarkAdd = "BookmarkAdd";
			public const string AuthorizationBookmarkDelete = "BookmarkDelete";
			public const string AuthorizationBookmarkEdit = "BookmarkEdit";
			public const string AuthorizationBookmarkView = "BookmarkView";
			public const string AuthorizationEvent = "Event";
			public const string AuthorizationOutput = "Output";
			public const string AuthorizationExportAvi = "ExportAvi";
			public const string AuthorizationExportDatabase = "ExportDatabase";
			public const string AuthorizationExportJpeg = "ExportJpeg";

			public const string AuthorizationGetSequences = "GetSequences";

			public const string AuthorizationYes = "Yes";
			public const string AuthorizationNo = "No";

			public const string Bookmark = "Bookmark";

			public const string StartTime = "StartTime";
			public const string EndTime = "EndTime";

			public const string ExportId = "ExportId";
			public const string CodecName = "CodecName";
			/// <summary>
			/// ExportName and ExportType reuse "Name" and "Type", and Name below is also "Name". If
			/// two of these share one parameter list, they become a single dictionary key, and the
			/// last one wins.
			/// </summary>
			public const string ExportName = "Name";
			public const string ExportType = "Type";
			public const string State = "State";
			public const string QueuedTime = "QueuedTime";
			public const string CompletedTime = "CompletedTime";
			public const string Size = "Size";

			public const string Exports = "Exports";
			public const string ViewOthersExports = "ViewOthersExports";

		    public const string AllCamerasView = "AllCamerasView";
            /// <summary>
            /// The member name differs from its text: HasOutputsAndEvents is sent as
            /// "OutputsAndEvents", and it has its own Yes and No pair.
            /// </summary>
            public const string HasOutputsAndEvents = "OutputsAndEvents";
            public const string HasOutputsAndEventsYes = "Yes";
            public const string HasOutputsAndEventsNo = "No";
            public const string TriggerType = "TriggerType";
            public const string ObjectId = "ObjectId";
            public const string Description = "Description";

            public const string NativeStreamingAvailable = "NativeStreamingAvailable";
            public const string NativeStreamingRequired = "NativeStreamingRequired";

			/// <summary>
			/// Same text as ViewItem.IdAttribute.
			/// </summary>
			public const string ID = "Id";
			public const string Name = "Name";

			public const string TimeRestrictionStart = "TimeRestrictionStart";
			public const string TimeRestrictionEnd = "TimeRestrictionEnd";

			public const string RequestPrevNextSyncTime = "RequestPrevNextSyncTime";
			public const string RequestMotionAndSequenceId = "RequestMotionAndSequenceId";
			public const string RequsetSignatures = "RequestSignatures";

			public const string ByteOrder = "ByteOrder";
			public const string StreamType = "StreamType";

			public const string ClientSupportsResampling = "SupportsResampling";

			public const string EulaAccepted = "EulaAccepted";

        #region Error Strings
        /// <summary>
        /// Fixed texts for error replies. ErrorMissingInpParam ends with a colon and a space, so
        /// the missing parameter's name can follow it.
        /// </summary>
        public const string ErrorBadCommandType = "Bad Command Type";
        public const string ErrorBadCommandKind = "Bad Command Name";
        public const string ErrorWrongConnectionID = "Wrong connection ID";
        public const string ErrorMissingInpParam = "Missing mandatory input parameter: ";
        public const string ErrorWrongInpParam = "Wrong input parameter";
        public const string ErrorInternalError = "Internal error";
        public const string ErrorNotFullyImplemented = "Not Fully Implemented";
        public const string ErrorNotImplemented = "Not Implemented";
        public const string ErrorIncorrectUserPass = "Incorrect username/password";
        public const string ErrorUnknownCameraID = "Unknown camera ID or not enought privilegs to see this camera";
        public const string ErrorUnknownItemID = "Unknown item ID - defaulting to root";
        public const string ErrorNoPresetsAvailable = "No presets available";
        public const string ErrorIncorrectPublicKey = "Incorrect public key";
        #endregion

            /// <summary>
            /// Strings in HTTP communication
            /// </summary>
            public const string HttpContentTypeTextHtml = "text/html";
			/// <summary>
			/// Standard MIME type spellings, with the method names in upper case as HTTP request
			/// lines use them.
			/// </summary>
			public const string HttpContentTypeTextXml = "text/xml";
			public const string HttpContentTypeTextCss = "text/css";
			public const string HttpContentTypeImageJpeg = "image/jpeg";
            public const string HttpMethodGet = "GET";
            public const string HttpMethodPost = "POST";
    }
}
