/*
 * Immutable pair of a URL prefix string and its permissions in SDDL form.
 */
namespace VideoOS.Utilities.Windows.Http.Internal
{
    internal class UrlAclInfo
    {
        public UrlAclInfo(string urlPrefix, string permissionsSddl)
        {
            this.UrlPrefix = urlPrefix;
            this.Permissions = permissionsSddl;
        }

        public string UrlPrefix { get; }

        public string Permissions { get; }
    }
}
