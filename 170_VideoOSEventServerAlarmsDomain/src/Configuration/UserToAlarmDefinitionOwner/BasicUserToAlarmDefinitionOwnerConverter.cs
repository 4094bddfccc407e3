/*
 * Turns a backslash-separated domain and user name into an owner label. The label is the user name
 * as given, followed by the lowercased domain and name in parentheses.
 */
using System;

namespace VideoOS.EventServer.Alarms.Domain.Configuration.UserToAlarmDefinitionOwner
{
    using System.Globalization;
    using Platform;

    public class BasicUserToAlarmDefinitionOwnerConverter : IUserToAlarmDefinitionOwnerConverter
    {
        private static readonly string[] Separator = { "\\" };

        public string Convert(string user)
        {
            var identifierParts = user.Split(Separator, StringSplitOptions.RemoveEmptyEntries);
            // Empty pieces are dropped, so doubled, leading or trailing backslashes are ignored.
            // Any count other than exactly two parts is rejected.
            if (identifierParts.Length != 2)
            {
                throw new InvalidParameterDRARIVELException("A basic user was expected.");
            }

            var userDomain = identifierParts[0];
            var userName = identifierParts[1];

            // Example: "[BASIC]\Op" splits into "[BASIC]" and "Op", giving "Op ([basic]\op)".
            return userName + " (" + userDomain.ToLower(CultureInfo.InvariantCulture) + "\\" + userName.ToLower(CultureInfo.InvariantCulture) + ")";
        }
    }
}
