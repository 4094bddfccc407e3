using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Security;

namespace VideoOS.Management.Common.DataAccess
{
    /// <summary>
    /// Simple DatabaseConfiguration that provides the connectionstring for the MOG database.
    /// If needed create a sub class and override its ConnectionString property.
    /// Assign an instance of your derived class to this.Instance which makes your code
    /// be used for all functions in a TVMS application using the methods from within this namespace.
    /// </summary>
    public class DatabaseConfiguration : IDatabaseConfiguration
    {
        /// <summary>
        /// Created lazily on first read unless a derived class or this assembly has assigned a
        /// replacement first.
        /// </summary>
        private static IDatabaseConfiguration _instance;

        /// <summary>
        /// Get the DatabaseConfiguration instance
        /// </summary>
        public static IDatabaseConfiguration Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new DatabaseConfiguration();
                return _instance;
            }
            protected internal set { _instance = value; }
        }

        /// <summary>
        /// Used in custom versions of DatabaseConfiguration built upon this class when explicitly specifying a connectionstring
        /// </summary>
        public DatabaseConfiguration()
        {
        }

        /// <summary>
        /// Get the connectionstring stored in the registry.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                string connection = null;
                try
                {
                    // The default view is read first. The 32-bit view below is tried only when
                    // this gives nothing usable, so a 64-bit process can still find a value
                    // written under the 32-bit view.
                    using (RegistryKey lmKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                    {
                        using (RegistryKey mogKey = lmKey.OpenSubKey(serverConnectionString))
                        {
                            if (mogKey != null)
                            {
                                // The "as string" cast yields null when the value is not a string,
                                // such as a DWORD. A null result also triggers the 32-bit
                                // fallback.
                                connection = mogKey.GetValue("Connectionstring", string.Empty) as string;
                            }
                        }
                    }

                    if (string.IsNullOrWhiteSpace(connection))
                    {
                        using (RegistryKey lmKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                        {
                            using (RegistryKey mogKey = lmKey.OpenSubKey(serverConnectionString))
                            {
                                if (mogKey != null)
                                {
                                    connection = mogKey.GetValue("Connectionstring", string.Empty) as string;
                                }
                            }
                        }
                    }
                }
                catch (ArgumentException)
                { }
                catch (UnauthorizedAccessException)
                { }
                catch (SecurityException)
                { }
                catch (ObjectDisposedException)
                { }
                catch (KeyNotFoundException)
                { }
                catch (FormatException)
                { }
                // Returns null or an empty string when no usable value exists in either view.
                // Swallowed exceptions return whatever was read before the failure.
                return connection;
            }
        }

        private const string serverConnectionString = "SOFTWARE\\VideoOS\\Server\\Common";
    }
}
