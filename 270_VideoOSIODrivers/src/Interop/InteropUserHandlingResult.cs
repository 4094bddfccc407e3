/*
 * Defines Int32-backed user-handling results: Success is 1 and every other outcome sits on a
 * multiple of ten from 10 to 140, so each name keeps a fixed integer value.
 */
using System;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.IO.Drivers.Interop
{
    enum InteropUserHandlingResult : Int32
    {
        Success = 1,
        PasswordTooShortError = 10,
        PasswordTooLongError = 20,
        PasswordInvalidCharacterError = 30,
        OperationUnsupported = 40,
        UnknownError = 50,
        NetworkError = 60,
        UserLevelAnonymousNotAllowed = 70,
        UserNameNotRecognized = 80,
        UserFixed = 90,
        UserAccessDenied = 100,
        UsernameClash = 110,
        UsernameTooLong = 120,
        UsernameTooShort = 130,
        TooManyUsers = 140,
    };
}
