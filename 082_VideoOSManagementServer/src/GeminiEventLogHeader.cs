/*
 * Builds the text placed at the top of warning, error and exception entries in the event log: a
 * brief line, the caller's details and the reporting assembly's display name. Each property falls
 * back to a default when unset, and ToString joins the three parts in that order.
 */
namespace VideoOS.Management.Server
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Security.Principal;
    using System.Text;

    using VideoOS.Management.Server.Properties;

    /// <summary>
    /// Builds the event log message shared across all event logs recorded by the server.
    /// </summary>
    public class GeminiEventLogHeader
    {
        private string _assemblyName;
        private string _messageBrief;

        internal string MessageDetails { get; set; }

        internal string AssemblyName
        {
            get
            {
                // Null or empty counts as unset, and the name then comes from the assembly that
                // invoked this getter.
                if (!String.IsNullOrEmpty(_assemblyName))
                {
                    return _assemblyName;
                }
                else
                {
                    // find the name of the assembly calling us to log
                    return AssemblyDisplayName(Assembly.GetCallingAssembly());
                }
            }
            set
            {
                _assemblyName = value;
            }
        }

        internal string MessageBrief
        {
            get
            {
                // An unset or empty brief is replaced by the MessageBrief resource text.
                if (!string.IsNullOrEmpty(_messageBrief))
                {
                    return _messageBrief;
                }

                return Resources.MessageBrief;
            }
            set
            {
                _messageBrief = value;
            }
        }

        internal GeminiEventLogHeader(string messageDetails, string assemblyName)
        {
            MessageDetails = messageDetails;
            AssemblyName = assemblyName;
        }

        internal static string AssemblyDisplayName(Assembly assembly)
        {
            // Gives the assembly's full name, then "; ", then the runtime version its image was
            // built against.
            return string.Format(CultureInfo.InvariantCulture, "{0}; {1}", assembly.FullName, assembly.ImageRuntimeVersion);
        }

        /// <summary>
        /// A null identity yields the NotAvailable resource text instead of throwing;
        /// AuthenticationType below does the same.
        /// </summary>
        internal static string IdentityDisplayName(IIdentity identity)
        {
            if (identity == null)
            {
                return Resources.NotAvailable;
            }

            return identity.Name;
        }

        internal static string AuthenticationType(IIdentity identity)
        {
            if (identity == null)
            {
                return Resources.NotAvailable;
            }

            return identity.AuthenticationType;
        }

        public override string ToString()
        {
            var messageBuilder = new StringBuilder();
            // The three parts are appended back to back, so any separators or line breaks must
            // come from the resource text or from the strings themselves.
            messageBuilder.Append(MessageBrief);

            messageBuilder.Append(MessageDetails);

            messageBuilder.Append(AssemblyName);

            return messageBuilder.ToString();
        }
    }
}
