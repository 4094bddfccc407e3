using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using VideoOS.SoftwareManager.Core.Arguments.Interfaces;
using VideoOS.SoftwareManager.Core.Xml;

#pragma warning disable CS1591

namespace VideoOS.SoftwareManager.Core.Arguments
{
    /// <summary>
    /// Reads the version 2 layout: a flat list of Argument elements, each with a name, a value and
    /// a description, and no licence kind.
    /// </summary>
    [SuppressMessage("ReSharper", "UseObjectOrCollectionInitializer")]
    [SuppressMessage("ReSharper", "UnusedMember.Local")]
    internal class ArgumentsV2 : IArgumentCollection
    {
        /// <summary>
        ///     Creates a new set of arguments based on the parameters stored in the specified
        ///     stream. 
        /// </summary>
        /// <param name="xmlStream">
        /// An stream containing XML data with command line parameters stored in XML 
        /// format as defined by the CommanLineArguments.xsd schema file.
        /// </param>
        /// <returns>
        /// A new IArgumentCollection interface or null if an error occured .
        /// </returns>
        internal static IArgumentCollection CreateArguments(Stream xmlStream)
        {
            // The resource name must match the embedded version 2 schema's manifest name, or no
            // schema stream is found.
            using (var xsdDoc = Assembly.GetExecutingAssembly().
                GetManifestResourceStream("VideoOS.SoftwareManager.Core.Arguments.Resources.CommanLineArgumentsV2.xsd"))
            {
                if (!XmlValidator.TryValidate(xmlStream, xsdDoc))
                    return null;
            }
            // Validation reads from the same stream, so it is rewound before deserializing. The
            // stream must be seekable.
            xmlStream.Position = 0;
            return new ArgumentsV2(xmlStream);
        }

        private Dictionary<string, IArgument> _parameters = new Dictionary<string, IArgument>();
        private ArgumentsV2(Stream xmlStream)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(ArgumentsXmlV2));
            var arguments = (ArgumentsXmlV2)serializer.Deserialize(xmlStream);
            // Version 2 has no licence field, so the kind is always Unspecified.
            LicenseType = Interfaces.LicenseType.Unspecified;
            foreach (var a in arguments.Arguments)
            {
                // A repeated name keeps its last value and description.
                _parameters[a.Name] = new Argument(a.Name, a.Value, a.Description);
            }
        }

        /// <summary>
        /// Creates a new xml stream representing the values of the given arguments. 
        /// </summary>
        /// <param name="arguments">
        /// An object providing the argument values to create the xml stream from,
        /// </param>
        /// <param name="result">
        /// Stream to create the output from.
        /// </param>
        internal static void CreateXmlStream(IArgumentCollection arguments, Stream result)
        {
            // Only name, value and description are written. The collection's LicenseType is not
            // stored in this format.
            var xml = new ArgumentsXmlV2
            {
                Arguments = arguments.Select(x => new ArgumentType
                {
                    Name = x.Name,
                    Value = x.Value,
                    Description = x.Description
                }).ToArray()
            };
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(ArgumentsXmlV2));
            serializer.Serialize(result, xml);
        }

        #region implementation of the IArgumentCollection

        /// <summary>
        /// gets an argument specified by its name or null if an argument with the given name does not exist
        /// </summary>
        /// <param name="argumentName">
        /// name of the argument to lookup.
        /// </param>
        public IArgument this[string argumentName]
        {
            // An unknown name returns null instead of throwing. A null name throws, as Dictionary
            // lookups do.
            get { return _parameters.TryGetValue(argumentName, out var result) ? result : null; }
        }

        public Interfaces.LicenseType LicenseType { get; private set; }
        /// <summary>
        ///     Gets an enumeration over the arguments. 
        /// </summary>
        /// <returns>
        /// An object that implements the enumerator pattern.
        /// </returns>
        public IEnumerator<IArgument> GetEnumerator()
        {
            // Each enumeration builds new Argument objects from the stored entries, so the items
            // it yields are not the instances held in the dictionary.
            return _parameters.Select(x => new Argument(x.Key, x.Value.Value, x.Value.Description)).GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
