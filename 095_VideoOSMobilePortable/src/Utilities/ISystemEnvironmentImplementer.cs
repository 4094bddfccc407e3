/*
 * Reports the operating system version as a string.
 */
namespace VideoOS.Mobile.Portable.Utilities {
    public interface ISystemEnvironmentImplementer {
        string OsVersion { get; }
    }
}
