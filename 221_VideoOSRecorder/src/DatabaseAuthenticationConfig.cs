/*
 * Reads the two on/off switches of the database authentication section from XML: a child element
 * 'anonymous' and a child element 'token', each holding an 'enable' child whose text must parse as
 * a boolean. Initialize sets AnonymousEnabled first and TokenEnabled second. It stops at the first
 * missing element or unparsable value with a RecorderConfigurationInvalidException, so a failure
 * on 'token' leaves AnonymousEnabled already set.
 */
using System;
using System.Xml.XPath;

namespace VideoOS.Recorder
{
    class DatabaseAuthenticationConfig : IDatabaseAuthenticationConfig
    {
        #region Implementation of IConfigSection
        /// <exception cref="ArgumentNullException">Thrown when the value of <paramref name="authenticationNode"/> is <see langword="null"/>.</exception>
        /// <exception cref="RecorderConfigurationInvalidException">Thrown when configuration is invalid.</exception>
        public void Initialize(IXPathNavigable authenticationNode)
        {
            if (authenticationNode == null)
            {
                throw new ArgumentNullException(nameof(authenticationNode));
            }

            XPathNavigator n = authenticationNode.CreateNavigator();

            XPathNavigator anonymousNode = n.SelectSingleNode("anonymous");
            if (anonymousNode == null)
            {
                throw new RecorderConfigurationInvalidException("Element 'anonymous' is missing from database authentication configuration.");
            }
            // The null-conditional gives null when 'enable' is absent, and bool.TryParse fails on
            // null. A missing child and a bad value such as "yes" or "1" therefore take the same
            // error path, while "True" or "false" in any letter case is accepted.
            string enabled = anonymousNode.SelectSingleNode("enable")?.Value;
            if (bool.TryParse(enabled, out var enabledValue) == false)
            {
                throw new RecorderConfigurationInvalidException("Attribute 'enabled' is missing or not a valid boolean on 'anonymous' element in database authentication configuration.");
            }
            AnonymousEnabled = enabledValue;

            XPathNavigator tokenNode = n.SelectSingleNode("token");
            if (tokenNode == null)
            {
                throw new RecorderConfigurationInvalidException("Element 'token' is missing from database authentication configuration.");
            }

            // Reuses the same locals, and the token value is parsed exactly as the anonymous one.
            enabled = tokenNode.SelectSingleNode("enable")?.Value;
            if (bool.TryParse(enabled, out enabledValue) == false)
            {
                throw new RecorderConfigurationInvalidException("Attribute 'enable' is missing or not a valid boolean on 'token' element in database authentication configuration.");
            }
            TokenEnabled = enabledValue;
        }
        #endregion

        #region Implementation of IDatabaseAuthenticationConfig
        public bool AnonymousEnabled
        {
            get; set;
        }
        public bool TokenEnabled
        {
            get; set;
        }
        #endregion
    }
}
