/*
 * Defines Int32-backed result codes for network-settings management and operational-state setup,
 * plus a driver contract that applies saved settings and takes updated DriverSettings.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.IO.Drivers.Interop
{
    enum InteropNetworkSettingsManagementResult : Int32
    {
        /// <summary>
        /// Unsupported is the only negative value here; success is 1 and errors rise from 2.
        /// </summary>
        Unsupported = -1,
        Success = 1,
        ErrorUnknown = 2,
        ErrorDevice = 3,
    };

    enum InteropOperationalStateSetupResult : Int32
    {
        Success = 1,
        /// <summary>
        /// These codes are grouped by tens: unsupported, then device and credential errors in the
        /// 20s, unknown, and network.
        /// </summary>
        Unsupported = 10,
        ErrorDevice = 20,
        ErrorDeviceNotInFactoryDefaultState = 21,
        ErrorPasswordTooLong = 22,
        ErrorPasswordTooShort = 23,
        ErrorPasswordInvalidCharacter = 24,
        ErrorUsernameTooLong = 25,
        ErrorUsernameTooShort = 26,
        ErrorUnknown = 30,
        ErrorNetwork = 40,
    };

    internal interface IInteropDeviceDriver
    {
        void ApplySavedSettings();

        void UpdateInternalSettings(DriverSettings settings);
    }
}
