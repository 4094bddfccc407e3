/*
 * Describes which sign-in options the login page offers. It combines the local-login flag with the
 * list of external providers to decide whether to skip the form.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.IdentityServer.Model;

namespace VideoOS.IdentityServer.Areas.Identity.Pages.Account
{
    public class LoginViewModel
    {
        public bool EnableLocalLogin { get; set; } = true;

        /// <summary>
        /// True only when local login is off and exactly one provider is listed; a null list
        /// compares as false.
        /// </summary>
        public bool IsExternalLoginOnly => !EnableLocalLogin && ExternalProviders?.Count() == 1;

        public string ExternalLoginScheme => IsExternalLoginOnly ? ExternalProviders?.SingleOrDefault()?.AuthenticationScheme : null;

        public IEnumerable<ExternalProvider> ExternalProviders { get; set; } = Enumerable.Empty<ExternalProvider>();

        public class ExternalProvider
        {
            public string AuthenticationScheme { get; set; }
        }
    }
}
