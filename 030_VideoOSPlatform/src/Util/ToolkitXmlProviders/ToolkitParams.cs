using System;

namespace VideoOS.Platform.Util.ToolkitXmlProviders
{
    /// <summary>
    /// The toolkit providers that a configuration section can name.
    /// </summary>
    public enum ToolkitProviders
    {
        Unknown,
        IsSource,
        MediaServer,
        DbSdk,
        MediaProcessing
    }

    /// <summary>
    /// The toolkit types that a configuration section can name.
    /// </summary>
    public enum ToolkitTypes
    {
        Unknown,
        Source
    }

    /// <summary>
    /// The names of toolkit providers and types as the toolkit configuration xml writes them.
    /// </summary>
    public static class ToolkitParams
    {
        public static string NameFromProviders(ToolkitProviders provider)
        {
            switch (provider)
            {
                case ToolkitProviders.IsSource: return "is";
                case ToolkitProviders.MediaServer: return "mediaserver";
                case ToolkitProviders.DbSdk: return "dbsdk";
                case ToolkitProviders.MediaProcessing: return "mediaprocessing";
                default: throw new ArgumentException("No toolkit provider: " + provider, nameof(provider));
            }
        }

        public static string NameFromTypes(ToolkitTypes type)
        {
            if (type != ToolkitTypes.Source)
            {
                throw new ArgumentException("No toolkit type: " + type, nameof(type));
            }
            return "source";
        }
    }
}
