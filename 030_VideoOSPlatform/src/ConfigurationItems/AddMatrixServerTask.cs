using System;
using System.Globalization;
using VideoOS.Platform.Proxy.ConfigApi;
using System.Security;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Define an object to perform the Add Matrix operation.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AddMatrixServerTask : ServerTask
    {
        internal AddMatrixServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {

        }

        /// <summary>
        /// Perform the Add Matrix operation.
        /// </summary>
        /// <returns> returns a <see cref="ServerTask"/></returns>
        public ServerTask Execute()
        {
            // Port and password must be set on the wrapper before this runs.
            return new ServerTask(Wrapper.ExecuteMethod("AddMatrix", null));
        }

        /// <summary>
        /// Get or set the value for the Name property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Name
        {
            get { return Wrapper.GetPropertyValue("Name"); }
            set
            {
                Wrapper.SetPropertyValue("Name", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the Description property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Description
        {
            get { return Wrapper.GetPropertyValue("Description"); }
            set
            {
                Wrapper.SetPropertyValue("Description", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the Address property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Address
        {
            get { return Wrapper.GetPropertyValue("Address"); }
            set
            {
                Wrapper.SetPropertyValue("Address", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the Port property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Port
        {
            get { string val = Wrapper.GetPropertyValue("Port");
                int ret = 0;
                // Parsed with the current culture, while the setter writes invariant text; an
                // unparsable or out-of-range value reads as 0.
                if (Int32.TryParse(val, out ret))
                	return ret;
                return 0; }
            set
            {
                Wrapper.SetPropertyValue("Port", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// Get or set the value for the SecurePassword property. It uses System.Security.SecureString for storing the value of the property Password.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public SecureString SecurePassword
        {
            // Reads the Password property as a SecureString rather than plain text.
            get{ return Wrapper.GetPropertySecureValue("Password"); }
            set
            {
                // The SecureString goes to a separate SetPropertyValue overload for the same
                // "Password" key.
                Wrapper.SetPropertyValue("Password", value);
				Wrapper.IsDirty = true;
            }

        }


    }
}
