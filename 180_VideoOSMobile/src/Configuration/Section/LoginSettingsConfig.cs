/*
 * Holds the SingleServer login flag, false by default, and moves it to and from a name/value
 * section as text.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Configuration.Section
{
    public class LoginSettingsConfig : IConfigSection
    {
        public bool SingleServer { get; private set; }

        public LoginSettingsConfig()
        {
            SingleServer = false;
        }

        public const string NameSingleServer = "SingleServer";

        #region IConfigSection Members

        public string SectionName
        {
            get { return "LoginSettings"; }
        }

        public bool InitFromCollection(NameValueCollection section)
        {
            bool result = true;
            try
            {
                // Ordinal case-insensitive match with "True": "true" or "TRUE" set the flag. A
                // missing key (null) or any other text clears it, so reading can turn a true value
                // back to false.
                SingleServer = String.Compare(section[NameSingleServer], "True", StringComparison.OrdinalIgnoreCase) == 0;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        public bool ConvToCollection(NameValueCollection serverSection)
        {
            bool result = true;
            try
            {
                // Writes "True" or "False", and the read path above accepts both.
                serverSection[NameSingleServer] = SingleServer.ToString(CultureInfo.InvariantCulture);
            }
            catch
            {
                result = false;
            }
            return result;
        }

        #endregion
    }


}
