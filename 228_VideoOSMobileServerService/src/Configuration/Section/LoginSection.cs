/*
 * Holds one login switch, OnlyAllowExternalAuthentication, for the "Login" section. The switch is
 * converted between a bool and its text form in a name/value collection.
 */
using System.Collections.Specialized;
using VideoOS.Mobile.Configuration.Section;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Server.Service.Configuration.Section
{
    public class LoginSection : IConfigSection
    {
        /// <summary>Name for <see cref="OnlyAllowExternalAuthentication"/></summary>
        public const string NameOnlyAllowExternalAuthentication = "OnlyAllowExternalAuthentication";

        /// <summary>
        /// The switch is off until a value is read.
        /// </summary>
        public LoginSection()
        {
            OnlyAllowExternalAuthentication = false;
        }

        public bool OnlyAllowExternalAuthentication { get; private set; }

        /// <inheritdoc />
        public string SectionName
        {
            get
            {
                return "Login";
            }
        }

        /// <inheritdoc />
        public bool InitFromCollection(NameValueCollection section)
        {
            bool result = true;
            try
            {
                // A value that fails conversion leaves the switch as it was, and the method
                // reports false.
                OnlyAllowExternalAuthentication = CharactersSanitizer.ToBool(CharactersSanitizer.Sanitized(section[NameOnlyAllowExternalAuthentication], null, '_'));
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <inheritdoc />
        public bool ConvToCollection(NameValueCollection serverSection)
        {
            bool result = true;
            try
            {
                // Stored as "True" or "False" by bool.ToString.
                serverSection[NameOnlyAllowExternalAuthentication] = OnlyAllowExternalAuthentication.ToString();
            }
            catch
            {
                result = false;
            }

            return result;
        }
    }
}
