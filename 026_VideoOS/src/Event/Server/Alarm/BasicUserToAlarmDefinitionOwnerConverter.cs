using System;
using VideoOS.Event.Server.UserValidation;
using VideoOS.Platform;

namespace VideoOS.Event.Server.Alarm
{
    internal class BasicUserToAlarmDefinitionOwnerConverter : IUserToAlarmDefinitionOwnerConverter
    {
        /// <summary>
        /// Expects exactly one non-empty domain and user separated by a backslash. For
        /// "[BASIC]\Bob" it returns "Bob ([basic]\bob)"; anything else throws
        /// InvalidParameterDRARIVELException.
        /// </summary>
        public string Convert(string user)
        {
            var racf = user.Split(new[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);

            if (racf.Length != 2)
                throw new InvalidParameterDRARIVELException("A basic user was expected.");

            var domain = racf[0];
            var userName = racf[1];

            // The leading name keeps its case and the name in parentheses is lowercased. ToLower
            // uses the current culture.
            return userName + " (" + domain.ToLower() + "\\" + userName.ToLower() + ")";
        }
    }
}
