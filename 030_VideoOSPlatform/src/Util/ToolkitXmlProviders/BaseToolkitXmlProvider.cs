/*
 * Builds toolkit configuration XML from a chain of providers linked through Chain.
 * GetConfigurationXml starts at the head, and each provider writes its start, recurses into its
 * next provider, then writes its end, so later links nest inside earlier ones. A provider opens a
 * new toolkit/provider/config wrapper only when its provider or type differs from its parent's.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.Platform.Util.ToolkitXmlProviders
{
    #region Non-Public API
    /// <summary>
    /// Acts as the parent of the chain's head. Because it reports Unknown for both values, the head
    /// opens a wrapper unless it reports Unknown itself.
    /// </summary>
    internal class RootToolkitXmlProviderParams : IToolkitXmlProviderParams
    {
        #region Implementation of IToolkitXmlProviderParams

        public ToolkitProviders ToolkitProvider => ToolkitProviders.Unknown;

        public ToolkitTypes ToolkitType => ToolkitTypes.Unknown;

        #endregion
    }
    #endregion

    /// <summary>
    /// Implements base functionality for xml providers (used into Toolkit internally)
    /// </summary>
    public abstract class BaseToolkitXmlProvider : IToolkitXmlProvider, IToolkitXmlProviderParams
    {
        /// <summary>
        /// The next provider in the chain, or null at the tail.
        /// </summary>
        private IToolkitXmlProvider _next;

        /// <summary>
        /// Property for getting xml provider type
        /// </summary>
        public abstract ToolkitProviders ToolkitProvider { get; }

        /// <summary>
        /// Property for getting xml provider object type
        /// </summary>
        public abstract ToolkitTypes ToolkitType { get; }

        /// <summary>
        /// Get xml
        /// </summary>
        public string ConfigurationXml => GetConfigurationXml();

        #region Abstract members

        protected abstract void WriteTransformationStart(XmlWriter xw);

        protected abstract void WriteTransformationEnd(XmlWriter xw);

        public abstract void UpdateConfiguration(Action<string, string> configurationUpdater);

        #endregion

        #region Xml generation
        /// <summary>
        /// Once XmlTextWriter owns tw, tw is set to null so that finally closes the StringWriter
        /// only if constructing the writer threw. Flush must run before sb is read, or buffered
        /// output is lost.
        /// </summary>
        private string GetConfigurationXml()
        {
            StringBuilder sb = new StringBuilder();
            TextWriter tw = new StringWriter(sb, CultureInfo.InvariantCulture);
            try
            {
                using (XmlWriter xw = new XmlTextWriter(tw))
                {
                    tw = null;
                    GetConfigurationXmlInternal(xw, new RootToolkitXmlProviderParams());
                    xw.Flush();
                    return sb.ToString();
                }
            }
            finally
            {
                if (tw != null)
                    tw.Close();
            }
        }

        /// <summary>
        /// Example: an IsSource source chained with an audio decoder (MediaProcessing, Source). The
        /// provider values differ, so the decoder writes its own toolkit element inside the
        /// source's config section. Two MediaProcessing providers in a row share one wrapper.
        /// </summary>
        private void GetConfigurationXmlInternal(XmlWriter xw, IToolkitXmlProviderParams parentParams)
        {
            bool addNewConfigSection = (parentParams.ToolkitProvider != ToolkitProvider ||
                                        parentParams.ToolkitType != ToolkitType);
            if (addNewConfigSection)
            {
                // New whole config section.
                xw.WriteStartElement("toolkit");
                xw.WriteAttributeString("type", ToolkitParams.NameFromTypes(ToolkitType));
                xw.WriteElementString("provider", ToolkitParams.NameFromProviders(ToolkitProvider));
                xw.WriteStartElement("config");
            }
            WriteTransformationStart(xw);
            // Only links that derive from BaseToolkitXmlProvider write XML here. Any other
            // IToolkitXmlProvider in _next, and everything after it, is skipped.
            if (_next is BaseToolkitXmlProvider)
            {
                ((BaseToolkitXmlProvider)_next).GetConfigurationXmlInternal(xw, this);
            }
            WriteTransformationEnd(xw);

            if (addNewConfigSection)
            {
                // End whole config section.
                xw.WriteEndElement(); // config
                xw.WriteEndElement(); // toolkit
            }
        }

        #endregion

        #region Implementation of IToolkitXmlProvider

        /// <summary>
        /// Hands the child down until it reaches the tail, so each call walks the whole chain.
        /// Returning this (the head) lets calls be strung together.
        /// </summary>
        public IToolkitXmlProvider Chain(IToolkitXmlProvider child)
        {
            if (_next == null)
            {
                _next = child;
            }
            else
            {
                _next.Chain(child);
            }
            return this;
        }
        #endregion
    }
}
