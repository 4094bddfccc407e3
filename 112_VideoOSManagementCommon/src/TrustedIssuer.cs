/*
 * String constants naming the Issuer and Address keys, each equal to its member name.
 */
namespace VideoOS.Management.Common
{
    public static class TrustedIssuer
    {
        public const string Issuer = "Issuer";
        public const string Address = "Address";
    }
}
