using System;
using System.Globalization;
using System.Xml;
using VideoOS.RemoteClient.Application.Managers;

namespace VideoOS.RemoteClient.Application.Data.VideoQuality;

/// <summary>
/// Holds the settings for Video Quality. It is a quality level between 0 and 10, where 0 is the normal low quality
/// and 10 is the best high quality image available.
/// </summary>
[Obsolete("VideoQualitySettings has been deprecated and only kept for backward compatibility for parsing old view item configurations", false)]
public class VideoQualitySettings
{
    /// <summary>
    /// The old verion of <see cref="VideoQualityManager.MinVideoQuality"/> used only for backwards compatibility.
    /// </summary>
    public static readonly int OldMinVideoQuality = 0;

    /// <summary>
    /// The old verion of <see cref="VideoQualityManager.MaxVideoQuality"/> used only for backwards compatibility.
    /// </summary>
    public static readonly int OldMaxVideoQuality = 10;

    private bool _enabled = false;
    /// <summary>
    /// Enable (or disable) Video Quality for a view item.
    /// If enabled, one of the Priorities Constants / <see cref="VideoQualityManager.Priorities"/> has to be
    /// chosen as priority value.
    /// </summary>
    public bool Enabled
    {
        get { return _enabled; }
        set { _enabled = value; }
    }

    private int _priority = VideoQualityManager.DefaultVideoQuality;
    /// <summary>
    /// Sets a specified <see cref="VideoQualityManager.Priorities"/> to a view item.
    /// The number range is between <see cref="VideoQualityManager.MinVideoQuality"/>, the normal low quality
    /// and <see cref="VideoQualityManager.MaxVideoQuality"/>, the best high quality image available.
    /// <see cref="VideoQualityManager.DefaultVideoQuality"/> is default settings.
    /// </summary>
    public int Priority
    {
        get { return _priority; }
        set { _priority = value; }
    }

    //-----------------------------------------------------------------------------

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="settingsXml">Xml data in a XmlNode object (XmlNodeType.Element with name "videoqualitysettings").</param>
    public VideoQualitySettings(XmlNode settingsXml)
    {
        // Remove default xmlns to ease processing of XmlDocument.
        string preprocessedXml = settingsXml.OuterXml;
        // The default namespace is cut out of the text so the unprefixed XPath below can match.
        // Without a namespace manager, XPath cannot select elements in a default namespace.
        if (!string.IsNullOrEmpty(settingsXml.NamespaceURI))
        {
            string xmlnsString = "xmlns=\"" + settingsXml.NamespaceURI + "\"";
            preprocessedXml = preprocessedXml.Substring(0, preprocessedXml.IndexOf(xmlnsString)) + preprocessedXml.Substring(preprocessedXml.IndexOf(xmlnsString) + xmlnsString.Length);
        }

        XmlDocument document = new XmlDocument();
        document.LoadXml(preprocessedXml);
        // The settings are read only when the root element is named videoqualitysettings.
        // Otherwise both fields keep their defaults.
        XmlNode parentNode = document.SelectSingleNode("/videoqualitysettings");

        if (parentNode != null)
        {
            try
            {
                // A missing attribute or unparsable text throws here and is swallowed, so Enabled
                // stays false.
                _enabled = Convert.ToBoolean(parentNode.Attributes["enabled"].Value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // Default value used.
            }

            try
            {
                // If parsing throws, the assignment never happens and DefaultVideoQuality remains.
                _priority = Convert.ToInt32(parentNode.Attributes["priority"].Value, CultureInfo.InvariantCulture);

                // Parsed values are clamped to the old 0..10 range: 15 becomes 10 and -3 becomes
                // 0.
                _priority = Math.Max(_priority, OldMinVideoQuality);
                _priority = Math.Min(_priority, OldMaxVideoQuality);
            }
            catch (Exception)
            {
                // Default value used.
            }
        }
    }
}
