using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.XPath;
using System.Globalization;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    /// <summary>
    /// Helper class that reads SmartClient.xml
    /// </summary>
    public static class SmartClientProjectFileConfigReader
    {
        /// <summary>
        /// Return a <see cref="Dictionary{Key, Value}"/> of all cameras in the SmartClient.xml file
        /// Key = unique media database identifier (MacAddress_ItemNumber)
        /// Value = camera name as shown in SurveillanceAdmin and Smart Client
        /// </summary>
        /// <param name="smartClientProjectFilePath"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetCameraNames(string smartClientProjectFilePath)
        {
            const string xpath = "Cameras/OfflineCameraInfo";
            return GetDeviceSourceMap(smartClientProjectFilePath, xpath);
        }

        /// <summary>
        /// Return a <see cref="Dictionary{Key, Value}"/> of all microphones in the SmartClient.xml file
        /// Key = unique media database identifier (MacAddress_ItemNumber)
        /// Value = microphone name as shown in SurveillanceAdmin and Smart Client
        /// </summary>
        /// <param name="smartClientProjectFilePath"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetMicrophonesNames(string smartClientProjectFilePath)
        {
            const string xpath = "Microphones/OfflineMicrophoneInfo";
            return GetDeviceSourceMap(smartClientProjectFilePath, xpath);
        }

        /// <summary>
        /// Return a <see cref="Dictionary{Key, Value}"/> of all speakers in the SmartClient.xml file
        /// Key = unique media database identifier (MacAddress_ItemNumber)
        /// Value = speaker name as shown in SurveillanceAdmin and Smart Client
        /// </summary>
        /// <param name="smartClientProjectFilePath"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetSpeakerNames(string smartClientProjectFilePath)
        {
            const string xpath = "Speakers/OfflineSpeakerInfo";
            return GetDeviceSourceMap(smartClientProjectFilePath, xpath);
        }

        /// <summary>
        /// Maps the upper-cased first media file name of each device's source to the device's name.
        /// Any read or parse error is swallowed, and the entries collected before the error are
        /// returned.
        /// </summary>
        private static Dictionary<string, string> GetDeviceSourceMap(string smartClientProjectFilePath, string xpath)
        {
            var deviceSourceMap = new Dictionary<string, string>();

            try
            {
                if (File.Exists(smartClientProjectFilePath))
                {
                    XPathDocument document = new XPathDocument(smartClientProjectFilePath);
                    if (document != null)
                    {
                        XPathNavigator navigator = document.CreateNavigator();
                        if (navigator != null)
                        {
                            // Searches every OfflineRecorderInfo under any SystemInformation node,
                            // so devices from several recorders end up in one map.
                            var xPathNodeIterator = navigator.Select(string.Format(CultureInfo.InvariantCulture, "//SystemInformation/Recorders/OfflineRecorderInfo/{0}", xpath));
                            if (xPathNodeIterator != null)
                            {
                                foreach (XPathNavigator cameraInfo in xPathNodeIterator)
                                {
                                    XPathNavigator sourceIdNavigator = cameraInfo.SelectSingleNode("SourceId");
                                    XPathNavigator nameNavigator = cameraInfo.SelectSingleNode("Name");

                                    if (sourceIdNavigator != null && nameNavigator != null)
                                    {
                                        string cameraName = nameNavigator.Value;
                                        string cameraSourceId = sourceIdNavigator.Value;

                                        // Matching is by exact string comparison of SourceId text.
                                        // A device whose source has no Path entry is left out.
                                        string sourceId = RetrieveSourceName(navigator, cameraSourceId);
                                        if (!string.IsNullOrEmpty(sourceId))
                                        {
                                            string key = sourceId.ToUpper(CultureInfo.InvariantCulture);
                                            // On a duplicate key, the first device found keeps the
                                            // name.
                                            if (!deviceSourceMap.ContainsKey(key))
                                            {
                                                deviceSourceMap.Add(key, cameraName);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            catch (Exception)
            {
                // Some type of file access or configuration error occurred
            }
            return deviceSourceMap;
        }

        /// <summary>
        /// Returns the part of the first source path's file name before its first dot. For example,
        /// "D:\\x\\0011AABB_2.pqz.0" gives "0011AABB_2", which matches the folder name that
        /// RootedDatabasePath produces.
        /// </summary>
        private static string RetrieveSourceName(XPathNavigator navigator, string sourceId)
        {
            // The whole document is re-queried for each device, so the cost grows with devices
            // times sources.
            var xPathNodeIterator = navigator.Select("//SystemInformation/Recorders/OfflineRecorderInfo/OfflineSources/OfflineSourceInfo");
            if (xPathNodeIterator != null)
            {
                foreach (XPathNavigator sourceInfo in xPathNodeIterator)
                {
                    XPathNavigator sourceIdEntry = sourceInfo.SelectSingleNode("SourceId");
                    if (sourceIdEntry == null || sourceIdEntry.Value != sourceId)
                        continue;

                    XPathNavigator sourcePathEntry = sourceInfo.SelectSingleNode("SourcePaths/Path");

                    if (sourcePathEntry != null)
                    {
                        string path = sourcePathEntry.Value;
                        var file = Path.GetFileName(path);
                        var fileNameSegments = file.Split('.');
                        return fileNameSegments[0];
                    }
                }
            }
            // Null means no source with this ID has a path. The caller treats this the same as a
            // missing source.
            return null;
        }
    }
}
