using System;
using System.IO;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    /// <summary>
    /// Maps the folder that was stored for a registrar to the folder it is found in on this
    /// machine.
    /// </summary>
    public class Remapper
    {
        private static readonly Lazy<Remapper> _instance = new Lazy<Remapper>(() => new Remapper());

        public static Remapper Instance => _instance.Value;

        /// <summary>
        /// Environment variables in the stored folder are expanded; the full path is returned
        /// when that folder exists, else null.
        /// </summary>
        public string GetRemMappedPath(string fileLocation)
        {
            if (string.IsNullOrEmpty(fileLocation))
            {
                return null;
            }

            var folder = Environment.ExpandEnvironmentVariables(fileLocation);
            return Directory.Exists(folder) ? Path.GetFullPath(folder) : null;
        }
    }
}
