/*
 * Holds fixed values for the map communication code behind read-only static accessors, so callers
 * cannot change them. Some are plain strings and some are GUIDs, and the object type constants are
 * kept in string form.
 */
using System;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
    internal class Constants
    {
        /// <summary>
        /// Passed with a server ID to GetServiceRegistrations in CommServerCalls.Init to find that
        /// server's map service registration.
        /// </summary>
        private static readonly Guid _serviceTypeMapService = new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA");
        internal static Guid ServiceTypeMapService
        {
            get { return _serviceTypeMapService; }
        }

        /// <summary>
        /// A read-only limit exposed to callers; nothing here uses it.
        /// </summary>
        private const int _maxCommValue = 500000000;
        internal static int MaxCommValue
        {
            get
            {
                return _maxCommValue;
            }
        }

        private const int _maxCommItems = 1000000;
        internal static int MaxCommItems
        {
            get { return _maxCommItems; }
        }

        /// <summary>
        /// Every error message that CommServerCalls.Init logs goes to the logger with this name.
        /// </summary>
        private const string _logClientLogName = "ClientLogger";
        internal static string LogClientLogName
        {
            get
            {
                return _logClientLogName;
            }
        }

        /// <summary>
        /// Stored as a string, not a Guid, so it can be compared with string type values such as
        /// GetObject.Type without parsing.
        /// </summary>
        private const string _objectTypeMap = "da39f4ca-20fc-48ab-82cf-8508bbb7e67a";
        internal static string objectTypeMap
        {
            get
            {
                return _objectTypeMap;
            }
        }

        /// <summary>
        /// Object type for hot zones (links to other maps), in string form as the map's.
        /// </summary>
        internal const string objectTypeHotzone = "fb908a91-c777-4b52-8ebc-b529b44093c4";

        #region Map Server Operations
        /// <summary>
        /// These four operation names are fixed lowercase strings, and each is read through a
        /// property below.
        /// </summary>
        private const string _serverOperationCreated = "created";
        private const string _serverOperationRead = "read";
        private const string _serverOperationUpdated = "updated";
        private const string _serverOperationDeleted = "deleted";

        internal static string ServerOperationDeleted
        {
            get
            {
                return _serverOperationDeleted;
            }
        }

        internal static string ServerOperationCreated
        {
            get
            {
                return _serverOperationCreated;
            }
        }

        internal static string ServerOperationRead
        {
            get
            {
                return _serverOperationRead;
            }
        }

        internal static string ServerOperationUpdated
        {
            get
            {
                return _serverOperationUpdated;
            }
        }
        #endregion Map Server Operations
    }

}
