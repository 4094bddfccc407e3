/*
 * Reads the authentication section of the database client settings into two flags, one for
 * anonymous access and one for token access. Both flags are false until Initialize assigns them.
 * Each flag comes from an 'enable' child of its own element. A missing element or an unparsable
 * value stops reading with a configuration exception.
 */
using System;
using System.Xml.XPath;

using VideoOS.Platform.Data;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Representation of the 'authentication' node type in the database client node.
    /// </summary>
    internal sealed class DatabaseAuthenticationConfig : IDatabaseAuthenticationConfig
    {
        /// <inheritdoc />
        public bool AnonymousEnabled { get; set; }
        /// <inheritdoc />
        public bool TokenEnabled { get; set; }

        /// <inheritdoc />
        public void Initialize(IXPathNavigable authenticationNode)
        {
            if (authenticationNode == null)
                throw new ArgumentNullException(nameof(authenticationNode));

            XPathNavigator navigator = authenticationNode.CreateNavigator();
            XPathNavigator anonymousNode = navigator.SelectSingleNode("anonymous");
            if (anonymousNode == null)
                throw new RecorderConfigurationInvalidException("Element 'anonymous' is missing from database authentication configuration.");
            // bool.TryParse ignores case, so 'True' and 'false' are both accepted. A missing
            // 'enable' child makes the null-conditional yield null, which TryParse rejects.
            if (!bool.TryParse(anonymousNode.SelectSingleNode("enable")?.Value, out bool anonymousEnabled))
                throw new RecorderConfigurationInvalidException("Attribute 'enabled' is missing or not a valid boolean on 'anonymous' element in database authentication configuration.");

            // This is assigned before the token element is checked, so a later failure leaves this
            // flag updated and TokenEnabled unchanged.
            AnonymousEnabled = anonymousEnabled;

            XPathNavigator tokenNode = navigator.SelectSingleNode("token");
            if (tokenNode == null)
                throw new RecorderConfigurationInvalidException("Element 'token' is missing from database authentication configuration.");

            if (!bool.TryParse(tokenNode.SelectSingleNode("enable")?.Value, out bool tokenEnabled))
                throw new RecorderConfigurationInvalidException("Attribute 'enable' is missing or not a valid boolean on 'token' element in database authentication configuration.");

            TokenEnabled = tokenEnabled;
        }
    }
}
