using System;
using System.Xml;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Platform;
using VideoOS.Utilities.Xml;

namespace VideoOS.Platform.SDK.Util
{
    /// <summary>
    /// Utility for generating camera configurations to use in conjunction with Backup/Restore
    /// </summary>
    public static class ConfigUtil
    {
        /// <summary>
        /// Generates a camera configuration for a camera plus some additional Recording Server information.
        /// </summary>
        /// <param name="itemFQID">The FQID for the input camera</param>
        /// <returns>A configuration XML representing the input camera</returns>
        public static string GenerateCameraConfigurationXml(FQID itemFQID)
        {
            try
            {
                // The cast throws if the user context holds another configuration type. That
                // exception is also reported and rethrown below.
                SDKConfiguration configuration = (SDKConfiguration)itemFQID.ServerId.UserContext.Configuration;

                ISystemInfo systemInfo = configuration.FindSystemInfo(itemFQID.ServerId, false);
                if (systemInfo == null)
                    throw new DRARIVELException("Server not found in configuration");

                // Checking first means a missing camera raises a DRARIVELException with a clear message
                // instead of an indexer error.
                if (!systemInfo.Cameras.ContainsKey(itemFQID.ObjectId))
                    throw new DRARIVELException("Camera not found in configuration");

                ICamera camera = systemInfo.Cameras[itemFQID.ObjectId];
                IRecorder recorder = camera.Recorder;
                XmlDocument cameraXmlDocument = camera.ConfigurationXml(Guid.Empty);
                // Selects the root element only if it is named "camera". Any other name gives
                // null, the AppendChild calls below throw, and the exception is reported and
                // rethrown.
                XmlNode cameraElement = cameraXmlDocument.SelectSingleNode("camera");
                XmlNode server = cameraXmlDocument.CreateElement("serverguid");
                server.InnerText = systemInfo.Id.ToString();
                XmlNode recorderGuid = cameraXmlDocument.CreateElement("recorderguid");
                recorderGuid.InnerText = recorder.Guid.ToString();
                // The new elements go after the existing children, in this order: serverguid,
                // recorderguid, then shortcut.
                cameraElement.AppendChild(server);
                cameraElement.AppendChild(recorderGuid);
                XmlNode shortcut = cameraXmlDocument.CreateElement("shortcut");
                shortcut.InnerText = ""; // can't use the same shortcut if on another recorder
                cameraElement.AppendChild(shortcut);

                return cameraXmlDocument.OuterXml;
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler("ConfigUtil.GenerateCameraConfigurationXml", e);
                // The exception is rethrown after reporting, so callers still get it with its
                // original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Generates a configuration for a microphone plus some additional Recording Server information.
        /// </summary>
        /// <param name="itemFQID">The FQID for the input microphone</param>
        /// <returns>A configuration XML representing the input microphone</returns>
        public static string GenerateMicrophoneConfigurationXml(FQID itemFQID)
        {
            try
            {
                SDKConfiguration configuration = (SDKConfiguration)itemFQID.ServerId.UserContext.Configuration;

                ISystemInfo systemInfo = configuration.FindSystemInfo(itemFQID.ServerId, false);
                if (systemInfo == null)
                    throw new DRARIVELException("Server not found in configuration");

                // Checking first means a missing microphone raises a DRARIVELException instead of an
                // indexer error.
                if (!systemInfo.Microphones.ContainsKey(itemFQID.ObjectId))
                    throw new DRARIVELException("Microphone not found in configuration");

                IMicrophone microphone = systemInfo.Microphones[itemFQID.ObjectId];
                IRecorder recorder = microphone.Recorder;
                XmlDocument microphoneXmlDocument = microphone.ConfigurationXml();
                // Microphone and speaker configurations both use "audiodevice" as the root element
                // name.
                XmlNode microphoneElement = microphoneXmlDocument.SelectSingleNode("audiodevice");
                XmlNode server = microphoneXmlDocument.CreateElement("serverguid");
                server.InnerText = systemInfo.Id.ToString();
                XmlNode recorderGuid = microphoneXmlDocument.CreateElement("recorderguid");
                recorderGuid.InnerText = recorder.Guid.ToString();
                microphoneElement.AppendChild(server);
                microphoneElement.AppendChild(recorderGuid);
                XmlNode shortcut = microphoneXmlDocument.CreateElement("shortcut");
                shortcut.InnerText = ""; // can't use the same shortcut if on another recorder
                microphoneElement.AppendChild(shortcut);

                return microphoneXmlDocument.OuterXml;
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler("ConfigUtil.GenerateMicrophoneConfigurationXml", e);
                throw;
            }
        }
        
        /// <summary>
        /// Generates a speaker configuration plus some additional Recording Server information.
        /// </summary>
        /// <param name="itemFQID">The FQID for the input Speaker</param>
        /// <returns>A configuration XML representing the input Speaker</returns>
        public static string GenerateSpeakerConfigurationXml(FQID itemFQID)
        {
            try
            {
                SDKConfiguration configuration = (SDKConfiguration)itemFQID.ServerId.UserContext.Configuration;

                ISystemInfo systemInfo = configuration.FindSystemInfo(itemFQID.ServerId, false);
                if (systemInfo == null)
                    throw new DRARIVELException("Server not found in configuration");

                // Checking first means a missing speaker raises a DRARIVELException instead of an
                // indexer error.
                if (!systemInfo.Speakers.ContainsKey(itemFQID.ObjectId))
                    throw new DRARIVELException("Speaker not found in configuration");

                Speaker speaker = systemInfo.Speakers[itemFQID.ObjectId];
                IRecorder recorder = speaker.Recorder;
                XmlDocument speakerXmlDocument = speaker.ConfigurationXml();
                XmlNode speakerElement = speakerXmlDocument.SelectSingleNode("audiodevice");
                XmlNode server = speakerXmlDocument.CreateElement("serverguid");
                server.InnerText = systemInfo.Id.ToString();
                XmlNode recorderGuid = speakerXmlDocument.CreateElement("recorderguid");
                recorderGuid.InnerText = recorder.Guid.ToString();
                speakerElement.AppendChild(server);
                speakerElement.AppendChild(recorderGuid);
                XmlNode shortcut = speakerXmlDocument.CreateElement("shortcut");
                shortcut.InnerText = ""; // can't use the same shortcut if on another recorder
                speakerElement.AppendChild(shortcut);

                return speakerXmlDocument.OuterXml;
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler("ConfigUtil.GenerateSpeakerConfigurationXml", e);
                throw;
            }
        }


        /// <summary>
        /// Parses XML and returns a new XML String without the XmlDeclaration information.
        /// If XmlDeclaration is missing then input is returned as it is.
        /// </summary>
        /// <param name="xml">The XML to be parsed and stripped of Header information</param>
        /// <returns>The result after parsing an XML input, stripping Xml Header if exists</returns>
        public static string StripXmlHeader(string xml)
        {
            // Null, empty and whitespace-only input is returned as it is, without trimming and
            // without reporting.
            if (string.IsNullOrEmpty(xml?.Trim()))
            {
                return xml;
            }

            try
            {
                XmlDocument xmlDoc = SafeXmlDocument.LoadXml(xml);
                // A declaration can only be the first node of a document, so checking FirstChild
                // is enough. A successful load always has at least a root element, so FirstChild
                // is not null here.
                if (xmlDoc.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
                {
                    xmlDoc.RemoveChild(xmlDoc.FirstChild);
                }
                // The result is the document written out again, so it may differ from the input
                // text in more than the missing header.
                return xmlDoc.InnerXml;
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler("StripXmlHeader", e);
                // If parsing fails, the input comes back unchanged, the same as when there is no
                // header. Callers cannot tell the two cases apart.
                return xml;
            }
        }
    }
}
