using System;

namespace VideoOS.Platform.Util.ToolkitXmlProviders
{
    /// <summary>
    /// Provides the part of a toolkit configuration xml for one step of a media chain. Steps are
    /// chained, source last, and the first step gives the xml of the whole chain.
    /// </summary>
    public interface IToolkitXmlProvider
    {
        /// <summary>
        /// The configuration xml of this step and the steps chained after it.
        /// </summary>
        string ConfigurationXml { get; }

        /// <summary>
        /// Appends a step at the end of the chain and returns this step.
        /// </summary>
        IToolkitXmlProvider Chain(IToolkitXmlProvider child);

        /// <summary>
        /// Passes the values that can change while the toolkit runs, as update key and value.
        /// </summary>
        void UpdateConfiguration(Action<string, string> configurationUpdater);
    }

    /// <summary>
    /// The kind of toolkit section a provider writes into.
    /// </summary>
    public interface IToolkitXmlProviderParams
    {
        /// <summary>
        /// The toolkit provider.
        /// </summary>
        ToolkitProviders ToolkitProvider { get; }

        /// <summary>
        /// The toolkit type.
        /// </summary>
        ToolkitTypes ToolkitType { get; }
    }
}
