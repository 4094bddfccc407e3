/*
 * Lets RegistrationResult grade a boxed status value without knowing its enum type.
 */
using System;

namespace VideoOS.ServerConfigurator.Interfaces
{
    internal interface IExtendedResult
    {
        Type Type { get; }
        RegistrationResultType ResultType(object value);
    }
}
