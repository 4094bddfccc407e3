using System.Security.Cryptography;
using System.Security.AccessControl;
using System.Security.Principal;

namespace VideoOS.Utilities.EnvironmentServices
{
    // Try to avoid CA1020 warning on static class defs.
    public class AvoidCA1020
    {
    }
}
