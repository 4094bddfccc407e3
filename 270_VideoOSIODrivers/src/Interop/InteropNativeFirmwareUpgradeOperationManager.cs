/*
 * Defines Int32-backed status codes for firmware upgrade operations and sessions: operation
 * outcomes use 11–13 for completion or progress and 21 upward for errors, while session results
 * run 0–4 with Unsupported at zero.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.IO.Drivers.Interop
{
    enum InteropFirmwareUpgradeOperationStatusResult : Int32
    {
        Completed = 11,
        InProgress = 12,
        WarningNotChanged = 13,
        ErrorCannotOpenFile = 21,
        ErrorNetwork = 22,
        ErrorReconnecting = 23,
        ErrorFirmwareRejected = 24,
        ErrorAlreadyRunning = 25,
        ErrorUnsupported = 26,
        ErrorUnknown = 27,
    };

    enum InteropFirmwareUpgradeSessionStatusResult : Int32
    {
        Unsupported = 0,
        Success = 1,
        ErrorUnknown = 2,
        SessionAlreadyExists = 3,
        SessionNotFound = 4,
    };
}
