/*
 * Hands out IValueValidator instances, chosen either by a validator Type or by an EventGroupType
 * together with an isGroup flag.
 */
using System;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    interface IValueValidatorFactory
    {
        IValueValidator GetValidator(Type validatorType);
        IValueValidator GetValidator(EventGroupType eventGroupType, bool isGroup);
    }
}
