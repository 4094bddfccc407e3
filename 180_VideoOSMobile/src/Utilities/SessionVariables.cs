/*
 * Exposes typed values stored as strings in an installer session's CustomActionData, converting on
 * each read and write instead of caching. Folder and URI reads pass through CharactersSanitizer,
 * the flag compares against bool.TrueString, and the GUID getters fall back to Guid.Empty.
 */
using Microsoft.Deployment.WindowsInstaller;
using System;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Utilities
{
    /// <summary>
    /// Session variables stored in memory 
    /// </summary>
    public class SessionVariables
    {
        private const string DeleteLogsSessionVarName = "DELETELOGS";

        /// <summary>
        /// MSI wrapper for handling Session.CustomActionData to simplify custom actions
        /// </summary>
        public Session Session { get; private set; }

        /// <summary>
        /// Path for properties stored locally
        /// </summary>
        public string Path
        {
            // The setter stores the raw value and only the getter sanitizes, so a read can differ
            // from what was written.
            get { return CharactersSanitizer.SanitizeFolder(Session.CustomActionData[@"INSTALLDIR"]); }
            set { Session.CustomActionData[@"INSTALLDIR"] = value; }
        }


        /// <summary>
        /// URI of the Management Server
        /// </summary>
        public string UriString
        {
            get { return CharactersSanitizer.SanitizeUri(Session.CustomActionData[@"URI"], UriKind.Absolute); }
            set { Session.CustomActionData[@"URI"] = value; }
        }

        /// <summary>
        /// Should log be deleted
        /// </summary>
        public bool DeleteLogs
        {
            // Only a case-insensitive match of "True" counts, so a missing or any other value
            // reads as false. The setter writes "True" or "False", which round-trips.
            get { return string.Equals(bool.TrueString, Session.CustomActionData[DeleteLogsSessionVarName], StringComparison.InvariantCultureIgnoreCase); }
            set { Session.CustomActionData[DeleteLogsSessionVarName] = value.ToString(); }
        }

        /// <summary>
        /// Server Id of the Management Server
        /// </summary>
        public Guid ServerId
        {
            get
            {
                Guid serverId = Guid.Empty;
                // Any exception while reading the entry or parsing it, such as from a malformed
                // string, leaves Guid.Empty.
                try
                {
                    serverId = new Guid(Session.CustomActionData[@"SERVERID"]);
                }
                catch { }
                return serverId;
            }
            // Guid.ToString writes the hyphenated form, which the Guid constructor in the getter
            // parses back.
            set { Session.CustomActionData[@"SERVERID"] = value.ToString(); }
        }
        public Guid ServerIdS
        {
            get
            {
                Guid serverId = Guid.Empty;
                try
                {
                    serverId = new Guid(Session.CustomActionData[@"SERVERIDS"]);
                }
                catch { }
                return serverId;
            }
            set { Session.CustomActionData[@"SERVERIDS"] = value.ToString(); }
        }
        public Guid ServerIdT
        {
            get
            {
                Guid serverId = Guid.Empty;
                try
                {
                    serverId = new Guid(Session.CustomActionData[@"SERVERIDT"]);
                }
                catch { }
                return serverId;
            }
            set { Session.CustomActionData[@"SERVERIDT"] = value.ToString(); }
        }

        /// <summary>
        /// Constructor for exposing session variables
        /// </summary>
        /// <param name="session"></param>
        public SessionVariables(Session session)
        {
            Session = session;
        }

        /// <summary>
        /// Leaves Session null, and every property dereferences Session, so only instances built
        /// with a session can read or write values.
        /// </summary>
        public SessionVariables()
        {
        }
    }
}
