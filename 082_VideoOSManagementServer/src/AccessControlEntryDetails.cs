/*
 * Access entry carrying a Token, built with null descriptor and zero bits.
 */
namespace VideoOS.Management.Server
{
    internal class AccessControlEntryDetails : AccessControlEntry2
    {
        public string Token { get; set; }

        public AccessControlEntryDetails()
            : base(null, 0, 0)
        {
        }
    }
}
