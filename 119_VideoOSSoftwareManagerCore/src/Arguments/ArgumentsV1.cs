using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using VideoOS.SoftwareManager.Core.Arguments.Interfaces;
using VideoOS.SoftwareManager.Core.Xml;

namespace VideoOS.SoftwareManager.Core.Arguments
{
    /// <summary>
    /// Reads the version 1 layout, in which parameters sit under InstallEnvironment as key/value
    /// pairs and the licence kind is an optional attribute.
    /// </summary>
    internal class ArgumentsV1 : IArgumentCollection
    {
        /// <summary>
        ///     Creates a new set of arguments based on the parameters stored in the specified
        ///     stream. 
        /// </summary>
        /// <param name="xmlStream">
        ///     An stream containing XML data with command line parameters stored in XML 
        ///     format as defined by the CommanLineArguments.xsd schema file.
        /// </param>
        /// <returns>
        ///     A new IArgumentCollection interface or null if an error occured.
        /// </returns>
        internal static IArgumentCollection CreateArguments(Stream xmlStream)
        {
            // The resource name must match the embedded schema's manifest name exactly, or no
            // schema stream is found.
            using (var xsdDoc = Assembly.GetExecutingAssembly().
                GetManifestResourceStream("VideoOS.SoftwareManager.Core.Arguments.Resources.CommanLineArgumentsV1.xsd"))
            {
                // A document that fails the schema check yields null rather than an exception.
                if (!XmlValidator.TryValidate(xmlStream, xsdDoc))
                    return null;
            }
            // Validation reads from the same stream, so it is rewound before deserializing. The
            // stream must therefore be seekable.
            xmlStream.Position = 0;
            return new ArgumentsV1(xmlStream);
        }

        private Dictionary<string, IArgument> _arguments = new Dictionary<string, IArgument>();

        private ArgumentsV1(Stream xmlStream)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(CommandLineArguments));
            var arguments = (CommandLineArguments)serializer.Deserialize(xmlStream);
            // When the License attribute is absent, the value is 0 cast to the interface enum.
            // CreateXmlStream treats 0 the same way, as "not specified".
            this.LicenseType = (Interfaces.LicenseType)
                               (arguments.InstallEnvironment.LicenseSpecified ? Convert(arguments.InstallEnvironment.License) : 0);

            // Keys are stored by exact string. A repeated key keeps its last value.
            foreach(var p in arguments.InstallEnvironment.Parameters)
            {
                // Version 1 carries no descriptions, so every argument gets a null description.
                _arguments[p.Key] = new Argument(p.Key, p.Value, null);
            }
        }

        /// <summary>
        /// Maps the XML enum onto the interface enum member by member. Any value not listed throws.
        /// </summary>
        private static Interfaces.LicenseType Convert(LicenseType license)
        {
            switch (license)
            {
                case Arguments.LicenseType.LicenseKey:
                    return Interfaces.LicenseType.LicenseKey;
                case Arguments.LicenseType.LicenseService:
                    return Interfaces.LicenseType.LicenseService;
                case Arguments.LicenseType.LicenseFile:
                    return Interfaces.LicenseType.LicenseFile;
                case Arguments.LicenseType.Trial:
                    return Interfaces.LicenseType.Trial;
                case Arguments.LicenseType.None:
                    return Interfaces.LicenseType.None;
                default:
                    throw new ArgumentException($"The value {license} of license is not supported");
            }
        }

        /// <summary>
        ///     Creates a new xml stream representing the values of the given arguments. 
        /// </summary>
        /// <param name="arguments">
        ///     An object providing the argument values to create the xml stream from,
        /// </param>
        /// <param name="result">
        ///     Stream to create the output from.
        /// </param>
        internal static void CreateXmlStream(IArgumentCollection arguments, Stream result)
        {
            // LicenseSpecified is false when the licence value is 0, so the attribute is omitted
            // on output. ConvertLicense still runs, and it throws for an unmapped value.
            var xml = new CommandLineArguments
            {
                InstallEnvironment = new InstallEnvironment
                {
                    License = ConvertLicense(arguments.LicenseType),
                    LicenseSpecified = (uint)arguments.LicenseType != 0,
                    Parameters = arguments.Select(x => new KeyValueParametersOfStringString { Key = x.Name, Value = x.Value }).ToArray()
                }
            };
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(CommandLineArguments));
            serializer.Serialize(result, xml);
        }

        /// <summary>
        /// Unspecified and None both map to None.
        /// </summary>
        private static LicenseType ConvertLicense(Interfaces.LicenseType licenseType)
        {
            switch (licenseType)
            {
                case Interfaces.LicenseType.Unspecified:
                    return Arguments.LicenseType.None;
                case Interfaces.LicenseType.LicenseKey:
                    return Arguments.LicenseType.LicenseKey;
                case Interfaces.LicenseType.LicenseService:
                    return Arguments.LicenseType.LicenseService;
                case Interfaces.LicenseType.LicenseFile:
                    return Arguments.LicenseType.LicenseFile;
                case Interfaces.LicenseType.Trial:
                    return Arguments.LicenseType.Trial;
                case Interfaces.LicenseType.None:
                    return Arguments.LicenseType.None;
                default:
                    throw new ArgumentException($"The value {licenseType} of licenseType is not supported");
            }
        }

        #region implementation of the IArgumentCollection

        /// <summary>
        ///     Gets an enumeration over the arguments. 
        /// </summary>
        /// <returns>
        ///     An object that implements the enumerator pattern.
        /// </returns>
        public IEnumerator<IArgument> GetEnumerator()
        {
            // Order follows the dictionary, not the order in the source document.
            return _arguments.Values.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        public Interfaces.LicenseType LicenseType { get; private set; }
        public IArgument this[string argumentName]
        {
            // An unknown name returns null instead of throwing. A null name throws, as Dictionary
            // lookups do.
            get { return _arguments.TryGetValue(argumentName, out var a) ? a : null; }
        }

        #endregion
    }
}
