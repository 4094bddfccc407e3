using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing microphone security information.
    /// </summary>
    public class APIGatewayMicrophoneSecurityInfo : IMicrophoneSecurityInfo
    {
        /// <summary>Get/set Live</summary>
        public bool Live { get; set; }

        /// <summary>Get/set Browse</summary>
        public bool Browse { get; set; }

        /// <summary>Get/set GetSequences</summary>
        public bool GetSequences { get; set; }

        /// <summary>Get/set ExportDatabase</summary>
        public bool ExportDatabase { get; set; }

        /// <summary>Get/set BookmarkView</summary>
        public bool BookmarkView { get; set; }

        /// <summary>Get/set BookmarkAdd</summary>
        public bool BookmarkAdd { get; set; }

        /// <summary>Get/set BookmarkEdit</summary>
        public bool BookmarkEdit { get; set; }

        /// <summary>Get/set BookmarkDelete</summary>
        public bool BookmarkDelete { get; set; }

        /// <summary>Get/set RetrieveEdgeRecordings</summary>
        public bool RetrieveEdgeRecordings { get; set; }

        /// <summary>Get/set RetentionCreate</summary>
        public bool RetentionCreate { get; set; }

        /// <summary>Get/set RetentionRemove</summary>
        public bool RetentionRemove { get; set; }

        /// <summary>Get/set RetentionView</summary>
        public bool RetentionView { get; set; }

        /// <summary>Get/set StartRecording</summary>
        public bool StartRecording { get; set; }

        /// <summary>Get/set StopRecording</summary>
        public bool StopRecording { get; set; }
    }
}
