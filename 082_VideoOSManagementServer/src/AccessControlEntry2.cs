namespace VideoOS.Management.Server
{
    /// <summary>
    /// Access control entry.
    /// </summary>
    internal class AccessControlEntry2
    {
        /// <summary>
        /// Identity descriptor the entry applies to.
        /// </summary>
        public IdentityDescriptor Descriptor { get; set; }

        /// <summary>
        /// Allowed bits.
        /// </summary>
        public ulong Allow { get; set; }

        /// <summary>
        /// Denied bits.
        /// </summary>
        public ulong Deny { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlEntry2"/> class.
        /// </summary>
        /// <param name="descriptor">The identity descriptor.</param>
        /// <param name="allow">The allowed bits.</param>
        /// <param name="deny">The denied bits.</param>
        public AccessControlEntry2(IdentityDescriptor descriptor, ulong allow, ulong deny)
        {
            // Allow and Deny are independent bit masks. Nothing here keeps them disjoint, so a bit
            // may be set in both.
            Descriptor = descriptor;
            Allow = allow;
            Deny = deny;
        }
    }
}
