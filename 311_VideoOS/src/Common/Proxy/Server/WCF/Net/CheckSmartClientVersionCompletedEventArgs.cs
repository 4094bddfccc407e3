/*
 * Provides internal implementations of the SDK's completed-event-args interfaces for server calls:
 * version checks, configuration, global and user custom settings, product, license and user info,
 * change queries and recorder info. Each class implements only its interface's Result property,
 * explicitly, and every one returns null, so a caller reading Result through any of these types
 * gets no data.
 */
using VideoOS.Platform.SDK;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    internal class CheckSmartClientVersionCompletedEventArgs : ICheckSmartClientVersionCompletedEventArgs
    {
        /// <summary>
        /// Explicit implementation: Result is reachable only through an
        /// ICheckSmartClientVersionCompletedEventArgs reference, not through the class type itself.
        /// </summary>
        ISmartClientVersion ICheckSmartClientVersionCompletedEventArgs.Result
        {
            get { return null; }
        }
    }

    internal class GetConfigurationCompletedEventArgs : IGetConfigurationCompletedEventArgs
    {
        IConfigurationInfo IGetConfigurationCompletedEventArgs.Result
        {
            get { return null; }
        }
    }

    internal class GetCustomSettingDataGlobalCompletedEventArgs : IGetCustomSettingDataGlobalCompletedEventArgs
    {
        ICustomSetting IGetCustomSettingDataGlobalCompletedEventArgs.Result
        {
            get { return null; }
        }
    }

    internal class GetCustomSettingDataUserCompletedEventArgs : IGetCustomSettingDataUserCompletedEventArgs
    {
        ICustomSetting IGetCustomSettingDataUserCompletedEventArgs.Result
        {
            get { return null; }
        }
    }
    internal class GetProductInfoCompletedEventArgs : IGetProductInfoCompletedEventArgs
    {
        IProductInfo IGetProductInfoCompletedEventArgs.Result
        {
            get { return null; }
        }
    }

    /// <summary>
    /// Uses the same ISmartClientVersion result type as the version-check args above, but
    /// implements a separate interface.
    /// </summary>
    internal class GetSmartClientVersionCompletedEventArgs : IGetSmartClientVersionCompletedEventArgs
    {
        ISmartClientVersion IGetSmartClientVersionCompletedEventArgs.Result
        {
            get { return null; }
        }
    }

    internal class GetSystemLicenseInfoCompletedEventArgs : IGetSystemLicenseInfoCompletedEventArgs
    {
        ISystemLicenseInfo IGetSystemLicenseInfoCompletedEventArgs.Result
        {
            get { return null; }
        }
    }

    internal class GetUserInfoCompletedEventArgs : IGetUserInfoCompletedEventArgs
    {
        IUserInfo IGetUserInfoCompletedEventArgs.Result
        {
            get { return null; }
        }
    }

    internal class QueryChangesCompletedEventArgs : IQueryChangesCompletedEventArgs
    {
        /// <summary>
        /// Returns null rather than an empty array, so code enumerating the changes must test for
        /// null first.
        /// </summary>
        IChange[] IQueryChangesCompletedEventArgs.Result
        {
            get { return null; }
        }
    }

    internal class QueryRecorderInfoCompletedEventArgs : IQueryRecorderInfoCompletedEventArgs
    {
        IRecorderInfo IQueryRecorderInfoCompletedEventArgs.Result
        {
            get { return null; }
        }
    }

}
