/*
 * Exposes the version of the running operating system as text, using the framework's OSVersion
 * string.
 */
using System;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Windows.Utilities
{
    public class OsVerionImplementer:ISystemEnvironmentImplementer
    {
        public string OsVersion
        {
            get { return System.Environment.OSVersion.ToString(); }
        }
    }
}
