/*
 * Loads OEM branding strings from a signed XML resource file and exposes them as properties. The
 * constructor reads the file at the locator's path, wraps it in an OemResourcePackage and rejects
 * it with InvalidOemResourceException if its signature check fails. Each string property then asks
 * GetResourceString for the resource whose key is that property's own name. A lookup that finds
 * nothing, or finds a value that is not a string, throws MissingOemResourceException.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml;

namespace VideoOS.LogServer.Resources
{
    /// <summary>
    /// This exception is thrown whenever a LogServerOemResources finds a file containing
    /// resources but is unable to pass the validate signature check.
    /// </summary>
    [Serializable]
    public class InvalidOemResourceException : Exception
    {
        public InvalidOemResourceException()
        {
        }

        public InvalidOemResourceException(string message)
            : base(message)
        {
        }

        public InvalidOemResourceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected InvalidOemResourceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// This exception is thrown whenever the LogServerOemResources is unable to locate a resource
    /// in the specified .oemresource file.
    /// </summary>
    [Serializable]
    public class MissingOemResourceException : Exception
    {
        public MissingOemResourceException()
        {
        }

        public MissingOemResourceException(string message)
            : base(message)
        {
        }

        public MissingOemResourceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected MissingOemResourceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    internal interface ILogServerOemResources
    {
        string CommonApplicationDataFolder { get; }

        string CompanyNameShort { get; }

        string DefaultInstallDirectory { get; }

        string LogServerDisplayName { get; }
    }

    public class LogServerOemResources : ILogServerOemResources
    {
        private readonly Utilities.OemResource.OemResourcePackage _oemResourcePackage;

        /// <summary>
        /// Reads both CompanyNameShort and DefaultInstallDirectory, so a missing entry for either
        /// throws here too; with values "Acme" and "Logs" the result is the common application data
        /// folder followed by Acme\Logs.
        /// </summary>
        public string CommonApplicationDataFolder
            => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CompanyNameShort, DefaultInstallDirectory);

        /// <summary>
        /// The property name itself becomes the resource key through CallerMemberName, so renaming
        /// a property changes which resource is looked up.
        /// </summary>
        public string CompanyNameShort => GetResourceString();

        public string DefaultInstallDirectory => GetResourceString();

        public string LogServerDisplayName => GetResourceString();

        public LogServerOemResources(IResourcesFolderLocator resourcesFolderLocator)
        {
            if (resourcesFolderLocator == null)
            {
                throw new ArgumentNullException(nameof(resourcesFolderLocator));
            }

            var xmlDocument = new XmlDocument();
            // A missing file or malformed XML throws from Load before any signature check is
            // attempted.
            xmlDocument.Load(resourcesFolderLocator.ResourceFilePath);
            _oemResourcePackage = new Utilities.OemResource.OemResourcePackage(xmlDocument);

            // Validation happens once, here, so GetResourceString can read from the package
            // without checking again.
            if (!_oemResourcePackage.ValidateSignature())
            {
                throw new InvalidOemResourceException();
            }
        }

        protected string GetResourceString([CallerMemberName] string name = "")
        {
            Debug.Assert(name != null, "name != null");
            // A missing item yields null through ?., and a non-string value yields null through
            // as, so both cases end in the same exception below.
            var value = _oemResourcePackage.GetResourceItem(name)?.ResourceValueAsObject as string ;
            if (value == null)
            {
                throw new MissingOemResourceException();
            }

            return value;
        }
    }
}
