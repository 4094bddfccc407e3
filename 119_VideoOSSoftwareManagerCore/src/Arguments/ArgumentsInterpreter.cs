using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using VideoOS.SoftwareManager.Core.Arguments.Interfaces;

namespace VideoOS.SoftwareManager.Core.Arguments
{
    /// <summary>
    /// Reads and generates installation parameters files.
    /// </summary>
    public static class ArgumentsInterpreter
    {
        /// <summary>
        /// Used by the writer overload that takes no version, and returned as the version when no
        /// format reads the input.
        /// </summary>
        private const ArgumentsXmlVersion LatestVersion = ArgumentsXmlVersion.V2;

        /// <summary>
        /// Writes the installation parameter file into the given stream.
        /// </summary>
        /// <param name="arguments"></param>
        /// <param name="result"></param>
        public static void CreateXmlStreamFromArguments(IArgumentCollection arguments, Stream result)
        {
            CreateXmlStreamFromArguments(arguments, LatestVersion, result);
        }

        /// <summary>
        /// Writes the installation parameter file into the given stream.
        /// </summary>
        /// <param name="arguments"></param>
        /// <param name="xmlVersion">Can be used for generating older file formats for if an old SCS is installed.</param>
        /// <param name="result"></param>
        public static void CreateXmlStreamFromArguments(IArgumentCollection arguments, ArgumentsXmlVersion xmlVersion, Stream result)
        {
            // Any value outside V1 and V2 throws NotImplementedException.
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
            };
        }

        /// <summary>
        /// Reads an installation parameters file of any known version.
        /// </summary>
        /// <param name="xmlStream"></param>
        public static IArgumentCollection CreateArgumentsFromXmlStream(Stream xmlStream)
        {
            // Returns null when no known format can read the stream.
            return CreateArgumentsFromXmlStreamWithVersion(xmlStream).argumentsCollection;
        }

        /// <summary>
        /// Tries each known format, newest first, and returns the first that could be read together with its version.
        /// </summary>
        /// <param name="xmlStream"></param>
        public static (IArgumentCollection argumentsCollection, ArgumentsXmlVersion version) CreateArgumentsFromXmlStreamWithVersion(Stream xmlStream)
        {
            // Enum values are ordered by their numeric value and then reversed, so the newest
            // format is tried first.
            var versions = ((ArgumentsXmlVersion[]) Enum.GetValues(typeof(ArgumentsXmlVersion))).Reverse().ToArray();

            foreach (var version in versions)
            {
                IArgumentCollection result;
                switch (version)
                {
                    case ArgumentsXmlVersion.V1:
                        // The same stream is reused for each attempt, so a failed V2 attempt may
                        // leave its position advanced before V1 reads it.
                        result = ArgumentsV1.CreateArguments(xmlStream);
                        break;
                    case ArgumentsXmlVersion.V2:
                        result = ArgumentsV2.CreateArguments(xmlStream);
                        break;
                    default:
                        // Reached only if a new enum member is added without a matching case here.
                        throw new InvalidOperationException("There must be a case defined for all known formats");
                };

                // A null result means the format did not match, and the next older format is
                // tried.
                if (result != null)
                {
                    return (result, version);
                }
            }

            // A null collection together with LatestVersion means nothing could be read.
            return (null, LatestVersion);
        }

    }
}
