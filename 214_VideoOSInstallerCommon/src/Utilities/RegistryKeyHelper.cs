using System;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.Common.Utilities
{
    [Serializable]
    public class RegistryKeyHelperException : Exception
    {
        public RegistryKeyHelperException()
        {
        }

        public RegistryKeyHelperException(string message) : base(message)
        {
        }

        public RegistryKeyHelperException(string message, Exception inner) : base(message, inner)
        {
        }

        protected RegistryKeyHelperException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    public static class RegistryKeyHelper
    {
        /// <summary>
        /// Get LocalMachine registry key value.
        /// If the value is not found, the WOW6432Node path of the key is tried as well.
        /// </summary>
        /// <param name="keyPath">Specified a sub key that is opened.</param>
        /// <param name="parameter">Name of the value to retrieve. This string is not case-sensitive. This may be null or an empty string. In this case, the key's unnamed or default value is retrieved, assuming a value has been set for it.</param>
        /// <returns>The data associated with name in the sub key, or null if name does not exist, the specified sub key does not exist or reading failed.</returns>
        public static string GetLocalMachineValue(string keyPath, string parameter)
        {
            try
            {
                string name = null;
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(keyPath))
                {
                    if (rk != null)
                    {
                        // The cast throws for values that are not strings. The outer catch turns
                        // that into a null result.
                        name = (string)rk.GetValue(parameter);
                        rk.Close();
                    }
                }

                if (name != null)
                    return name;

                //If there is WOW64 on the OS
                string path64 = "";
                // The fallback path is lowercased, which does not matter because registry key
                // names are case-insensitive.
                string lowerpath = keyPath.ToLower();
                // Paths outside "software", or paths already under wow6432node, leave path64
                // empty. An empty subkey name opens HKLM itself, so the value is then looked up at
                // the HKLM root.
                if (lowerpath.StartsWith("software") && !lowerpath.StartsWith(@"software\wow6432node"))
                    path64 = Regex.Replace(lowerpath, @"^software(.*)", @"software\wow6432node$1");
                LogManager.Write($"Trying to retrieve registry key {path64}");
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(path64))
                {
                    if (rk != null)
                    {
                        name = (string)rk.GetValue(parameter);
                        rk.Close();
                    }
                }

                return name;
            }
            catch (Exception e)
            {
                LogManager.Write($"Retrieve registry key {keyPath} failed");
                LogManager.Write(e);
            }

            return null;
        }
        /// <summary>
        /// The caller owns the returned key and must dispose it. The method returns null when
        /// neither path opens, and swallows access errors.
        /// </summary>
        public static RegistryKey OpenLocalMachineKey(string keyPath)
        {
            try
            {
                LogManager.Write($"Trying to retrieve registry key {keyPath}");
                var rk = Registry.LocalMachine.OpenSubKey(keyPath);
                if (rk != null)
                    return rk;
            }
            catch {
            }

            //If there is WOW64 on the OS
            string path64 = "";
            string lowerpath = keyPath.ToLower();
            // The same WOW6432Node mapping as in GetLocalMachineValue. For example,
            // "SOFTWARE\Vendor" becomes "software\wow6432node\vendor".
            if (lowerpath.StartsWith("software") && !lowerpath.StartsWith(@"software\wow6432node"))
                path64 = Regex.Replace(lowerpath, @"^software(.*)", @"software\wow6432node$1");
            try
            {
                if (path64.Length == 0)
                    return null;
                LogManager.Write($"Second attempt: Trying to retrieve registry key {path64}");
                var rk = Registry.LocalMachine.OpenSubKey(path64);
                if (rk != null)
                    return rk;
            }
            catch 
            { 
            }

            return null;
        }
    }
}
