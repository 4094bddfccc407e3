/*
 * Picks a converter for a user string by a marker found inside it. Only the basic-user converter
 * is registered, so every other user type is rejected with an exception.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Alarms.Domain.Configuration.UserToAlarmDefinitionOwner
{
    using Platform;

    public class UserToAlarmDefinitionOwnerFactory : IUserToAlarmDefinitionOwnerConverter
    {
        private readonly Dictionary<string, IUserToAlarmDefinitionOwnerConverter> _converters;

        private const string BasicUserDomainKey = "BASIC";

        private const string BasicUserDomainName = "[BASIC]";

        public UserToAlarmDefinitionOwnerFactory()
        {
            // The dictionary is keyed by the bare key, not by the bracketed marker searched for in
            // the input.
            _converters = new Dictionary<string, IUserToAlarmDefinitionOwnerConverter>
                              {{BasicUserDomainKey, new BasicUserToAlarmDefinitionOwnerConverter()}};
        }

        public string Convert(string user)
        {
            // The check is case-sensitive and matches the marker anywhere in the string, not only
            // as the domain part.
            if (user.Contains(BasicUserDomainName))
            {
                return _converters[BasicUserDomainKey].Convert(user);
            }
            throw new InvalidParameterDRARIVELException("A valid user type was expected.");
        }
    }
}
