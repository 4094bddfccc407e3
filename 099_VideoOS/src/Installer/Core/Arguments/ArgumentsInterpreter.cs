/*
 * Converts installer arguments between an IArgumentCollection and XML in either of two formats, V1
 * and V2. Writing dispatches on the requested version to a format class that maps each argument
 * onto generated XML types and serializes them into the caller's stream. Reading tries V2 and then
 * V1. Each format class validates the stream against its embedded schema and returns null on
 * failure, so the first format that validates is the one deserialized into a name-keyed
 * dictionary. Each resulting collection answers lookups by name and reports a license type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using VideoOS.Installer.Core.Arguments.Interfaces;
using VideoOS.Installer.Core.Xml;
using System.Xml;
using System.Xml.Serialization;

namespace VideoOS.Installer.Core.Arguments
{
    /// <summary>
    /// Creates and interprets arguments passed with the install package.
    /// </summary>
    public static class ArgumentsInterpreter
    {
        private const ArgumentsXmlVersion LatestVersion = ArgumentsXmlVersion.V2;

        /// <summary>
        /// Creates the stream from an arguments collection.
        /// </summary>
        /// <param name="arguments">A collection of arguments to be parsed into an xmlStream.</param>
        /// <param name="result">The resulting stream.</param>
        [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "result stream should not be disposed")]
        public static void CreateXmlStreamFromArguments(IArgumentCollection arguments, Stream result)
        {
            // This overload always writes the V2 format, which carries names, values and
            // descriptions but no license type.
            CreateXmlStreamFromArguments(
                arguments: arguments,
                xmlVersion: ArgumentsXmlVersion.V2,
                result: result);
        }

        /// <summary>
        /// Creates the stream from an arguments collection.
        /// </summary>
        /// <param name="arguments">A collection of arguments to be parsed into an xmlStream.</param>
        /// <param name="xmlVersion">The xml version to use when serializing.</param>
        /// <param name="result">The resulting stream.</param>
        [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "result stream should not be disposed")]
        public static void CreateXmlStreamFromArguments(IArgumentCollection arguments, ArgumentsXmlVersion xmlVersion, Stream result)
        {
            // Any value outside V1 and V2, such as a cast integer, reaches the default branch and
            // throws.
            switch (xmlVersion)
            {
                case ArgumentsXmlVersion.V1:
                    ArgumentsV1.CreateXmlStream(arguments, result);
                    break;
                case ArgumentsXmlVersion.V2:
                    ArgumentsV2.CreateXmlStream(arguments, result);
                    break;
                default:
                    throw new NotImplementedException(FormattableString.Invariant($"The value {xmlVersion} of xmlVersion is not supported"));
            }
        }

        /// <summary>
        /// Parse arguments based on the given xml stream
        /// </summary>
        /// <param name="xmlStream">The arguments xml file</param>
        /// <returns>A collection of arguments</returns>
        public static IArgumentCollection CreateArgumentsFromXmlStream(Stream xmlStream)
        {
            // The detected format is dropped here; a null collection comes back when no schema
            // matched.
            return CreateArgumentsFromXmlStreamWithVersion(xmlStream).Item1;
        }

        /// <summary>
        /// Parse arguments based on the given xml stream
        /// </summary>
        /// <param name="xmlStream">The arguments xml file</param>
        /// <returns>A collection of arguments</returns>
        public static (IArgumentCollection, ArgumentsXmlVersion) CreateArgumentsFromXmlStreamWithVersion(Stream xmlStream)
        {
            // Enum.GetValues returns the values sorted by their numeric value (V1 = 0, V2 = 1), so
            // Reverse makes the newest format the first one tried.
            foreach (var arguementsXmlVersion in Enum.GetValues(typeof(ArgumentsXmlVersion)).Cast<ArgumentsXmlVersion>().Reverse())
            {
                IArgumentCollection result = null;
                switch (arguementsXmlVersion)
                {
                    case ArgumentsXmlVersion.V1:
                        result = ArgumentsV1.CreateArguments(xmlStream);
                        break;
                    case ArgumentsXmlVersion.V2:
                        result = ArgumentsV2.CreateArguments(xmlStream);
                        break;
                    default:
                        // Adding a version to the enum without a case here makes every read throw
                        // once the loop reaches that value.
                        throw new InvalidOperationException("There must be a case defined for all known formats");
                }
                if (result != null)
                {
                    return (result, arguementsXmlVersion);
                }
            }

            // Neither schema validated, so there is no collection; the V2 tag is only a filler
            // next to the null.
            return (null, ArgumentsXmlVersion.V2);
        }
    }

    internal class ArgumentsV1 : IArgumentCollection
    {
        internal static IArgumentCollection CreateArguments(Stream xmlStream)
        {
            using (var schemaStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Installer.Core.Arguments.Resources.CommanLineArgumentsV1.xsd"))
            {
                // Returning null tells the interpreter loop that the stream is not in this format,
                // so it moves on to the next version.
                if (XmlValidator.TryValidate(xmlStream, schemaStream) == false)
                {
                    return null;
                }
            }
            // The position is rewound to 0 so the deserializer reads from the start, wherever
            // validation left it. The stream must therefore be seekable.
            xmlStream.Position = 0;
            return new ArgumentsV1(xmlStream);
        }

        /// <summary>
        /// Keyed by argument name with the default case-sensitive comparer. A name repeated in the
        /// XML overwrites the earlier entry and does not throw.
        /// </summary>
        private Dictionary<string, IArgument> _arguments = new Dictionary<string, IArgument>();

        private ArgumentsV1(Stream xmlStream)
        {
            // DTDs are skipped and no resolver is set, so no external resources are fetched while
            // reading.
            var readerSettings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Ignore,
                XmlResolver = null
            };

            var ser = new XmlSerializer(typeof(CommandLineArguments));
            using (var reader = XmlReader.Create(xmlStream, readerSettings))
            {
                var parameters = (CommandLineArguments)ser.Deserialize(reader);
                // XmlSerializer sets LicenseSpecified only when the License attribute is present.
                // Without the attribute the collection reports Unspecified.
                LicenseType = parameters.InstallEnvironment.LicenseSpecified ? Convert(parameters.InstallEnvironment.License) : Interfaces.LicenseType.Unspecified;
                foreach (var item in parameters.InstallEnvironment.Parameters)
                {

                    // The V1 format has no description, so every argument read from it has a null
                    // Description.
                    _arguments[item.Key] = new Argument(item.Key, item.Value, null);
                }
            }
        }

        private static Interfaces.LicenseType Convert(Arguments.LicenseType license)
        {
            // Trial and None both become None, so a Trial license is written back as None after a
            // round trip.
            return license switch
            {
                Arguments.LicenseType.LicenseKey => Interfaces.LicenseType.LicenseKey,
                Arguments.LicenseType.LicenseService => Interfaces.LicenseType.LicenseService,
                Arguments.LicenseType.LicenseFile => Interfaces.LicenseType.LicenseFile,
                Arguments.LicenseType.Trial => Interfaces.LicenseType.None,
                Arguments.LicenseType.None => Interfaces.LicenseType.None,
                _ => throw new ArgumentException(FormattableString.Invariant($"The value {license} of license is not supported")),
            };
        }

        internal static void CreateXmlStream(IArgumentCollection arguments, Stream result)
        {
            var commandLineArguments = new CommandLineArguments
            {
                InstallEnvironment = new InstallEnvironment()
            };
            commandLineArguments.InstallEnvironment.License = ConvertLicense(arguments.LicenseType);
            // For Unspecified the License attribute is left out. Reading that XML back then yields
            // Unspecified again instead of the None set on the line above.
            commandLineArguments.InstallEnvironment.LicenseSpecified = arguments.LicenseType != Interfaces.LicenseType.Unspecified;
            // Descriptions are dropped because the V1 parameter type holds only a key and a value.
            commandLineArguments.InstallEnvironment.Parameters = arguments.Select(x => new KeyValueParametersOfStringString { Key = x.Name, Value = x.Value }).ToArray();

            var ser = new XmlSerializer(typeof(CommandLineArguments));
            // The serializer writes at the stream's current position and neither closes nor
            // rewinds it, so a caller that reads the result must rewind first.
            ser.Serialize(result, commandLineArguments);
        }

        /// <summary>
        /// Unspecified and None both map to None; LicenseSpecified is what keeps them apart in the
        /// output.
        /// </summary>
        private static Arguments.LicenseType ConvertLicense(Interfaces.LicenseType licenseType)
        {
            switch (licenseType)
            {
                case Interfaces.LicenseType.Unspecified: return Arguments.LicenseType.None;
                case Interfaces.LicenseType.LicenseKey: return Arguments.LicenseType.LicenseFile;
                case Interfaces.LicenseType.LicenseService: return Arguments.LicenseType.LicenseService;
                case Interfaces.LicenseType.LicenseFile: return Arguments.LicenseType.LicenseFile;
                case Interfaces.LicenseType.None: return Arguments.LicenseType.None;
                default:
                    throw new ArgumentException(FormattableString.Invariant($"The value {licenseType} of licenseType is not supported"));
            }
        }

        public IEnumerator<IArgument> GetEnumerator()
        {
            // Returns the stored Argument instances themselves.
            return _arguments.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        public Interfaces.LicenseType LicenseType { get; private set; }
        public IArgument this[string argumentName]
        {
            get
            {
                // A missing name yields null rather than throwing. A null name still throws from
                // TryGetValue.
                if(_arguments.TryGetValue(argumentName, out IArgument result) == false)
                {
                    return null;
                }
                return result;
            }
        }
    }

    internal class ArgumentsV2 : IArgumentCollection
    {
        internal static IArgumentCollection CreateArguments(Stream xmlStream)
        {
            using (var schemaStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Installer.Core.Arguments.Resources.CommanLineArgumentsV2.xsd"))
            {
                // As in V1, a failed validation returns null so the interpreter can try the next
                // format.
                if (XmlValidator.TryValidate(xmlStream, schemaStream) == false)
                {
                    return null;
                }
            }
            // Rewinds before deserializing, so this reader also needs a seekable stream.
            xmlStream.Position = 0;
            return new ArgumentsV2(xmlStream);
        }

        private Dictionary<string, IArgument> _parameters = new Dictionary<string, IArgument>();

        private ArgumentsV2(Stream xmlStream)
        {
            var readerSettings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Ignore,
                XmlResolver = null
            };

            var ser = new XmlSerializer(typeof(ArgumentsXmlV2));
            using (var reader = XmlReader.Create(xmlStream, readerSettings))
            {
                var arguments = (ArgumentsXmlV2)ser.Deserialize(reader);
                // The V2 format carries no license field, so every collection read from it reports
                // Unspecified.
                LicenseType = Interfaces.LicenseType.Unspecified;
                foreach (var item in arguments.Arguments)
                {
                    // Name, value and description are kept. A repeated name overwrites the earlier
                    // entry.
                    _parameters[item.Name] = new Argument(item.Name, item.Value, item.Description);
                }
            }
        }

        internal static void CreateXmlStream(IArgumentCollection arguments, Stream result)
        {
            // Only the arguments are written; the collection's LicenseType is lost in V2 output.
            var commandLineArguments = new ArgumentsXmlV2()
            {
                Arguments = arguments.Select(x => new ArgumentType() { Name = x.Name, Value = x.Value, Description = x.Description }).ToArray()
            };

            var ser = new XmlSerializer(typeof(ArgumentsXmlV2));
            ser.Serialize(result, commandLineArguments);
        }

        public IArgument this[string argumentName]
        {
            get
            {
                if(_parameters.TryGetValue(argumentName, out IArgument result) == false)
                {
                    return null;
                }
                return result;
            }
        }
        public Interfaces.LicenseType LicenseType { get; private set; }

        public IEnumerator<IArgument> GetEnumerator()
        {
            // Unlike V1, each enumeration builds new Argument copies from the dictionary key and
            // the stored value and description.
            return _parameters.Select(x => new Argument(x.Key, x.Value.Value, x.Value.Description)).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
