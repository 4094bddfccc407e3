using System;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Data object for request of VerifyPathDatabase execution. OBSOLETE! Use DatabaseResponseVerifyArchivePath type instead.
    /// </summary>
    [Serializable]
    public class DatabaseOperationResponse : ResponseBase
    {
        /// <summary>
        /// The wrapped response is kept as given and may be null; ToString handles the null case.
        /// </summary>
        private ResponseBase _response;

        /// <summary>Response</summary>
        public ResponseBase Response { get { return _response; } }

        /// <summary>
        /// ctor from command response
        /// </summary>
        /// <param name="response">Response</param>
        public DatabaseOperationResponse(ResponseBase response)
        {
            _response = response;
        }

        /// <summary>Overridden ToString for diagnostics</summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            string ret = this.GetType().Name;
            // The inner response is appended only when present, for example
            // "DatabaseOperationResponse -> X".
            if (_response != null)
                ret += " -> " + _response.ToString();
            return ret;
        }
    }

    /// <summary>
    /// Data object for response of VerifyPathDatabase execution.
    /// </summary>
    [Serializable]
    public class DatabaseResponseVerifyArchivePath : DatabaseResponse
    {
        private string _fullPath;

        /// <summary>
        /// full path
        /// </summary>
        public string FullPath { get { return _fullPath; } }

        /// <summary>
        /// ctor from command response
        /// </summary>
        /// <param name="response">Response</param>
        public DatabaseResponseVerifyArchivePath(ResponseBase response)
            : base(DatabaseOperation.VerifyPath, response)
        {
        }

        /// <summary>
        /// ctor from command response
        /// </summary>
        /// <param name="response">Response</param>
        /// <param name="fullPath">full path</param>
        public DatabaseResponseVerifyArchivePath(ResponseBase response, string fullPath)
            : base(DatabaseOperation.VerifyPath, response)
        {
            // FullPath stays null when the one-argument constructor is used.
            _fullPath = fullPath;
        }
    }
}
