using System;
using System.Security.Principal;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Checks the input of the role and membership calls, as <see cref="Validation"/> does for the others.
    /// </summary>
    internal static class SecurityValidation
    {
        /// <summary>
        /// A member is given by its SID in string form (S-1-5-21-...); it is normalised to that form.
        /// </summary>
        public static void CheckSid(ref string sid, string parameterName)
        {
            Validation.CheckName(sid, parameterName);
            try
            {
                sid = new SecurityIdentifier(sid).Value;
            }
            catch (ArgumentException)
            {
                throw new ArgumentException("Invalid value", parameterName);
            }
        }

        public static void CheckRoleName(ref string name, string parameterName)
        {
            Validation.CheckName(name, parameterName);
        }
    }
}
