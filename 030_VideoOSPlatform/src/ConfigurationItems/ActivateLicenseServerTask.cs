/*
 * Wraps a server-side configuration item for the ActivateLicense method and exposes its input
 * fields as typed properties that read and write the shared Wrapper. UserName, SecurePassword and
 * ActivationAutomatic store their values on the same wrapper that Execute invokes, so they are set
 * before Execute is called. Each setter marks the wrapper dirty.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Specialized ServerTask for making it easy to decode the results from the ActivateLicense method.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ActivateLicenseServerTask : ServerTask
    {
        /// <summary>
        /// Only code in this assembly can create the task, and the wrapper passed here backs every
        /// property and Execute.
        /// </summary>
        internal ActivateLicenseServerTask(VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        { }

        /// <summary>
        /// Call ActivateLicense on server
        /// </summary>
        /// <returns>ServerTask for further query result</returns>
        public ServerTask Execute()
        {
            // The result wraps the wrapper that ExecuteMethod returns, not this object, so outcome
            // details are read from the returned task.
            return new ServerTask(Wrapper.ExecuteMethod("ActivateLicense"));
        }


        /// <summary>
        /// Username
        /// </summary>        
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string UserName
        {
            get
            {
                return Wrapper.GetPropertyValue("UserName");
            }
            set
            {
                Wrapper.SetPropertyValue("UserName", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Password - protected data
        /// </summary>        
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public SecureString SecurePassword
        {
            get
            {
                // Uses the secure accessor so the password comes back as a SecureString rather
                // than plain text.
                return Wrapper.GetPropertySecureValue("Password");
            }
            set
            {
                Wrapper.SetPropertyValue("Password", value);
                Wrapper.IsDirty = true;
            }
        }


        /// <summary>
        /// ActivationAutomatic
        /// </summary>        
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ActivationAutomatic
        {
            get
            {
                string stringValue = Wrapper.GetPropertyValue("ActivationAutomatic");
                bool boolValue = false;
                // bool.TryParse ignores case, so "true" and "TRUE" both parse, while null, an
                // empty string or any other text falls through to false.
                if (bool.TryParse(stringValue, out boolValue))
                    return boolValue;
                return false;
            }
            set
            {
                // bool.ToString writes "True" or "False", which the getter's TryParse reads back.
                Wrapper.SetPropertyValue("ActivationAutomatic", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
    }
}
