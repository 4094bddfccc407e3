using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

using VideoOS.IM.Plugin.Service.Properties;
using VideoOS.Platform;
using VideoOS.Utilities.Validation;

namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.Topics
{
    /// <summary>
    /// Represents the topic provider that is responsible for matching user controls to PRIBEZO Reference topics.
    /// </summary>
    /// <remarks>The implementation was intentionally made internal since it is a non-static class without a base class.
    /// Making it public would imply or require extension points that are not implemented.</remarks>
    internal class TopicProvider : ITopicProvider
    {
        /// <summary>
        /// Returned whenever the lookup finds no topic, finds only whitespace, or finds text that
        /// is not an integer, so callers always get a usable topic id.
        /// </summary>
        private const int IncidentManagerIndexPageTopicId = 1003;

        private const string HelpTopicsFilename = "Topics.xml";

        /// <summary>
        /// The default value is the display name of the assembly that is hosting this control
        /// </summary>
        [NotNull]
        private readonly string _helpTopicsAssembly;

        /// <summary>
        /// This value will be ignored if the product-wide Topics.xml file is available in the installation folder.
        /// </summary>
        [NotNull]
        private readonly string _helpTopicsResourceName;

        /// <summary>
        /// Initializes a new instance of the <see cref="TopicProvider"/> class.
        /// </summary>
        /// <remarks>Used during design-time.</remarks>
        internal TopicProvider()
        {
            // The resource name follows from this value:
            // "VideoOS.Common.Controls.Help.Topics.xml".
            _helpTopicsAssembly = "VideoOS.Common.Controls";

            // The implementation will read a Topics.xml file that is 
            //      available in the installation folder (during runtime) or
            //      located as an embedded file resource hosted by the assembly specified in `helpTopicsAssembly` and name specified in `helpTopicsResourceName`
            _helpTopicsResourceName = _helpTopicsAssembly + ".Help.Topics.xml";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TopicProvider"/> class.
        /// </summary>
        /// <param name="helpTopicsAssembly">The default value should be the display name returned by the assembly's Name property. E.g. "VideoOS.Common.Controls"</param>
        /// <param name="helpTopicsResourceName">The default value should be "{helpTopicsAssembly}.Help.Topics.xml", where {helpTopicsAssembly} represents the display name of the assembly hosting an embedded resource file Topics.xml </param>
        internal TopicProvider([NotNull] string helpTopicsAssembly, [NotNull] string helpTopicsResourceName)
        {
            // Both values are required, because Assembly.Load and GetManifestResourceStream use
            // them as given when the file in the installation folder is absent.
            helpTopicsAssembly.NullCheck(nameof(helpTopicsAssembly));
            helpTopicsResourceName.NullCheck(nameof(helpTopicsResourceName));

            _helpTopicsAssembly = helpTopicsAssembly;
            _helpTopicsResourceName = helpTopicsResourceName;
        }

        /// <summary>
        /// Gets the internal topic identifier associated with a control's full name.
        /// </summary>
        /// <param name="internalTopicId">The internal topic identifier.</param>
        /// <returns>
        /// The topic identifier.
        /// </returns>
        public int GetTopicByInternalTopicId([NotNull] string internalTopicId)
        {
            // The id goes inside a single-quoted XPath literal, so "Foo" gives //topic[@id='Foo'],
            // which matches the first such element anywhere in the document.
            internalTopicId.NullCheck(nameof(internalTopicId));

            var topicsXml = ReadTopicsXml();

            if (string.IsNullOrEmpty(topicsXml))
            {
                return IncidentManagerIndexPageTopicId;
            }

            var xdoc = new XmlDocument();
            xdoc.LoadXml(topicsXml);

            var xpath = "//topic[@id='{0}']";
            xpath = string.Format(CultureInfo.InvariantCulture, xpath, internalTopicId);
            
            var node = xdoc.SelectSingleNode(xpath);

            // A missing node and a blank value take the same fallback, so a topic entry with no
            // number behaves like an unknown id.
            if (node == null || node.InnerText.Trim().Length == 0)
            {
                return IncidentManagerIndexPageTopicId;
            }

            // NumberStyles.Integer allows surrounding whitespace and a leading sign, so " 42 "
            // parses as 42. InvariantCulture keeps the result independent of the user's locale.
            if (!int.TryParse(node.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out var topicId))
            {
                return IncidentManagerIndexPageTopicId;
            }
            
            return topicId;
        }

        /// <summary>
        /// Reads the topics XML from the most appropriate source.
        /// The most preferred source is the XML file named `Topics.xml` and located in the installation folder.
        /// The second preferred source is the XML file with the name specified in `_helpTopicsResourceName` placed 
        /// as a file resource (build action Resource) in the specified assembly in the member variable `_helpTopicsAssembly`.
        /// </summary>
        [NotNull]
        private string ReadTopicsXml()
        {
            // Most preferred source of topics: an XML file located in the installation folder
            var xmlTopicsFromFile = ReadTopicsFromFileLocatedInInstallationFolder();

            // An empty string stands for a missing, empty or unreadable file. In each of those
            // cases the embedded resource is used instead.
            if (!string.IsNullOrEmpty(xmlTopicsFromFile))
            {
                return xmlTopicsFromFile;
            }

            // Second preferred source of topics: an embedded XML file resource
            return ReadTopicsFromEmbeddedResourceFile();
        }

        [NotNull]
        private string ReadTopicsFromFileLocatedInInstallationFolder()
        {
            string filePath = string.Empty;
            var result = string.Empty;

            try
            {
                // GetEntryAssembly can return null, for example when the process was started from
                // unmanaged code. The caller then falls back to the embedded resource.
                var currentAssembly = Assembly.GetEntryAssembly();
                if (currentAssembly == null)
                {
                    return string.Empty;
                }

                string installationFolder = Path.GetDirectoryName(currentAssembly.Location);

                if (installationFolder == null)
                {
                    return string.Empty;
                }

                // An installation folder of C:\App gives C:\App\Help\Topics.xml.
                filePath = Path.Combine($@"{installationFolder}\Help", HelpTopicsFilename);
                
                if (File.Exists(filePath))
                {
                    result = File.ReadAllText(filePath);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown. The result stays empty, which sends the
                // caller on to the embedded resource. filePath is declared before the try so the
                // log shows the path that was reached.
                EnvironmentManager.Instance.Log(true, nameof(ReadTopicsFromFileLocatedInInstallationFolder), $"Couldn't read the topic from the specified file: {filePath} {ex}");
            }
            
            return result;
        }

        [NotNull]
        private string ReadTopicsFromEmbeddedResourceFile()
        {
            string result = string.Empty;
            Stream manifestResourceStream = null;
            StreamReader streamReader = null;

            try
            {
                // A failed Assembly.Load throws and is caught below. An unknown resource name
                // gives a null stream, so the result stays empty.
                manifestResourceStream = Assembly.Load(_helpTopicsAssembly).GetManifestResourceStream(_helpTopicsResourceName);

                if (manifestResourceStream != null)
                {
                    using (streamReader = new StreamReader(manifestResourceStream))
                    {
                        result = streamReader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, nameof(ReadTopicsFromEmbeddedResourceFile), $"Couldn't read the topic from the embedded resource: {_helpTopicsResourceName} located in the assembly: {_helpTopicsAssembly}. {ex}");
            }
            finally
            {
                // These calls cover a stream that was opened when no reader wrapped it. Calling
                // Dispose again on objects the using block already released has no further effect.
                manifestResourceStream?.Dispose();
                streamReader?.Dispose();
            }

            return result;
        }
    }
}
