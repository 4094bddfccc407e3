using System;
using System.Xml;
using VideoOS.Platform.SDK.Config;

namespace VideoOS.Platform.SDK.Export
{
    internal partial class ScrFileHandler
    {
        /// <summary>
        /// Lists one exported track of a device as a media-storage source of the project; the bank
        /// holds every track of the device, so the device's entry serves all of them.
        /// </summary>
        internal void EnsureSourceDefined(Item item, IStreamDevice streamDevice, string exportAndSourcePath, string password, Guid track)
        {
            EnsureSourceDefined(item, exportAndSourcePath, false);
        }

        /// <summary>
        /// Records in the project that its sources are encrypted when the export has a password; the
        /// password itself stays with the banks.
        /// </summary>
        internal void SetupProjectFilePassword(string password, int itemDataInfoPairs)
        {
            if (string.IsNullOrEmpty(password))
                return;
            XmlNode systemInformation = doc.SelectSingleNode("/ProjectFile/SystemInformation");
            if (systemInformation.SelectSingleNode("Encrypted") == null)
            {
                XmlElement encrypted = doc.CreateElement("Encrypted");
                encrypted.InnerText = "True";
                systemInformation.AppendChild(encrypted);
            }
        }

        internal void Save(bool final)
        {
            Save();
        }
    }
}
