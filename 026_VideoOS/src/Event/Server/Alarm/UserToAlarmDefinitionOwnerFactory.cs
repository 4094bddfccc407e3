/*
 * Sends a user string to an owner converter chosen by its domain marker. Strings containing
 * "[BASIC]" go to the single registered converter, and all other strings throw
 * InvalidParameterDRARIVELException.
 */
using System.Collections.Generic;
using VideoOS.Event.Server.UserValidation;
using VideoOS.Platform;

namespace VideoOS.Event.Server.Alarm
{
    internal class UserToAlarmDefinitionOwnerFactory : IUserToAlarmDefinitionOwnerConverter
    {
        private readonly Dictionary<string, IUserToAlarmDefinitionOwnerConverter> _converters;

        private const string BasicUserDomainKey = "BASIC";
        private const string BasicUserDomainName = "[BASIC]";

        public UserToAlarmDefinitionOwnerFactory()
        {
            _converters = new Dictionary<string, IUserToAlarmDefinitionOwnerConverter>
            {
                {BasicUserDomainKey, new BasicUserToAlarmDefinitionOwnerConverter()}
            };
        }

        public string Convert(string user)
        {
            // Contains matches the marker anywhere in the string, so "x[BASIC]\Bob" also reaches
            // the basic converter. That converter then splits the string on the backslash itself.
            if (user.Contains(BasicUserDomainName))
                return _converters[BasicUserDomainKey].Convert(user);

            throw new InvalidParameterDRARIVELException("A valid user type was expected.");
        }
    }
}
