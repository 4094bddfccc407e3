using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;
using VideoOS.Management.VmoClient;

namespace VideoOS.Management.VmoClient
{
        /// <summary>
        /// Description of NetworkProtocol
        /// </summary>
        public enum NetworkProtocol
        {
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            Http = 0,
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            Https = 1
        }

        /// <summary>
        /// Description of PresetLayoutMethod
        /// </summary>
        public enum PresetLayoutMethod
        {
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            Preserve = 0,
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            Clear = 1
        }

        /// <summary>
        /// Description of PrincipalType
        /// </summary>
        public enum PrincipalType
        {
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            Role = 0,
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            WindowsUserOrGroup = 1
        }

        /// <summary>
        /// Description of StorageEncryptionMethod
        /// </summary>
        public enum StorageEncryptionMethod
        {
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            Unknown = 0,
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            None = 1,
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            Light = 2,
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            Strong = 3
        }

        /// <summary>
        /// Description of PermissionState
        /// </summary>
        public enum PermissionState
        {
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            Allow = 0,
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            Deny = 1,
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            Revoke = 2
        }

        /// <summary>
        /// Description of SortOrderOption
        /// </summary>
        public enum SortOrderOption
        {
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            Header = 0,
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            Description = 1,
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            StartTime = 2,
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            TagTime = 3,
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            EndTime = 4,
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            CreateTime = 5,
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            RetentionExpireTime = 6,
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            UserName = 7,
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            Size = 8
        }

        /// <summary>
        /// Description of TitleBar
        /// </summary>
        public enum TitleBar
        {
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            None = 0,
    	    /// <summary>
    	    /// Generated enum value
    	    /// </summary>
            Caption = 1,
    	    /// <summary>
    	    /// Ability to hide live indicator was removed in 10.0
    	    /// </summary>
            [Obsolete("Ability to hide live indicator was removed in 10.0")]
            CaptionAndLive = 2
        }
}
