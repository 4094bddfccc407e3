/*
 * Wraps the configuration API task "RemoveRoleClaim": the claim is described by three plain
 * strings, ClaimProvider, ClaimName and ClaimValue, each stored on the wrapper under a key of the
 * same name. No list of allowed values is offered for any of them, so callers supply the strings
 * directly and then call Execute, which sends no arguments of its own.
 */
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class RemoveRoleClaimServerTask : ServerTask
    {
        /// <summary>
        /// Internal, so instances are created only inside the assembly and arrive with their
        /// wrapper already set.
        /// </summary>
        internal RemoveRoleClaimServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask RemoveRoleClaim
        /// </summary>
        public ServerTask Execute()
        {
            // Passes null, so ClaimProvider, ClaimName and ClaimValue must all be set on this
            // object before the call for the server to see them.
            return new ServerTask(Wrapper.ExecuteMethod(@"RemoveRoleClaim", null));
        }

        /// <summary>
        /// Claim provider name
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ClaimProvider
        {
            get
            {
                // Read back from the wrapper each time, with no conversion.
                return Wrapper.GetPropertyValue(@"ClaimProvider");
            }
            set
            {
                Wrapper.SetPropertyValue(@"ClaimProvider", value);
                // Each of the three setters marks the wrapper dirty on its own, so setting all
                // three raises the flag three times.
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Claim name to remove
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ClaimName
        {
            get
            {
                return Wrapper.GetPropertyValue(@"ClaimName");
            }
            set
            {
                Wrapper.SetPropertyValue(@"ClaimName", value);
                // Set on every write, with no comparison against the previous value.
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Claim value to remove
        /// </summary>
        [SuppressMessage(@"Microsoft.Naming", @"CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ClaimValue
        {
            get
            {
                return Wrapper.GetPropertyValue(@"ClaimValue");
            }
            set
            {
                Wrapper.SetPropertyValue(@"ClaimValue", value);
                // Marks the wrapper changed, just as the other two setters do.
                Wrapper.IsDirty = true;
            }
        }
    }
}
