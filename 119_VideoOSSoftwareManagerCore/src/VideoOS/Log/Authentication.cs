/*
 * Authentication schemes: none, Basic or NTLM, with none as zero.
 */
namespace VideoOS.Log
{
    public enum Authentication
    {
        NoAuthentication = 0,
        BasicAuthentication = 1,
        NTLMAuthentication = 2
    }
}
