/*
 * Keeps the list of offline data files that make up one source's exported data and picks the file
 * that should serve a given time or line id. It is built from a .mti index document whose relative
 * paths are resolved against the index's own folder, around one stand-alone data file, or empty
 * for the exporter to fill. When no file covers the requested value, both lookups prefer the
 * closest file that ends before it and fall back to the closest file that starts after it. GetXml
 * writes the list back in the form the path constructor reads.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace VideoOS.RemoteClient.Plugin.Transact.Communication.OfflineXML
{
    public class OfflineIndexFile
    {
        public List<OfflineFile> OfflineFiles { get; set; }
        /// <summary>
        /// True only for the single-file constructor; it makes time lookups skip the range search.
        /// </summary>
        public bool IsManuallyLoaded { get; protected set; }

        public OfflineIndexFile(string path)
        {
            IsManuallyLoaded = false;
            OfflineFiles = new List<OfflineFile>();
            XmlDocument xmlDoc = new XmlDocument();
            // No resolver, so external references in the index document are not fetched.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path);
            // The path is rooted at the document element, so entries under any other root name are
            // not found and the list stays empty.
            XmlNodeList offlineFileNodes = xmlDoc.SelectNodes("offlinefiles/offlinefile");

            foreach (XmlNode offlineFileNode in offlineFileNodes)
            {
                OfflineFile offlineFile = new OfflineFile();
                OfflineFiles.Add(offlineFile);
                XmlNode data = offlineFileNode.SelectSingleNode("path");
                // Stored paths are relative to the index file; the exporter writes bare file
                // names, which this rejoins with the index directory.
                offlineFile.Path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), data.InnerText);
                data = offlineFileNode.SelectSingleNode("firstlinetime");
                // DateTime.Parse reads the round-trip form written by OfflineFile.GetXml, offset
                // included, and ToUniversalTime brings it back to UTC to match the times
                // OfflineFile.Read produces.
                offlineFile.FirstLineTimestamp = DateTime.Parse(data.InnerText).ToUniversalTime();
                data = offlineFileNode.SelectSingleNode("lastlinetime");
                offlineFile.LastLineTimestamp = DateTime.Parse(data.InnerText).ToUniversalTime();
                data = offlineFileNode.SelectSingleNode("firstlineid");
                // Convert.ToInt32 throws on non-numeric text, aborting the whole load.
                offlineFile.FirstLineId = Convert.ToInt32(data.InnerText);
                data = offlineFileNode.SelectSingleNode("lastlineid");
                offlineFile.LastLineId = Convert.ToInt32(data.InnerText);
                data = offlineFileNode.SelectSingleNode("firsttransactionid");
                offlineFile.FirstTransactionId = Convert.ToInt32(data.InnerText);
                data = offlineFileNode.SelectSingleNode("lasttransactionid");
                offlineFile.LastTransactionId = Convert.ToInt32(data.InnerText);
            }
        }

        public OfflineIndexFile(OfflineFile offlineFile)
        {
            IsManuallyLoaded = true;
            OfflineFiles = new List<OfflineFile>() { offlineFile };
        }

        /// <summary>
        /// Leaves IsManuallyLoaded false, so lookups do the full range search over whatever files
        /// are added to OfflineFiles.
        /// </summary>
        public OfflineIndexFile()
        {
            OfflineFiles = new List<OfflineFile>();
        }

        /// <summary>
        /// Returns null when the list is empty.
        /// </summary>
        public OfflineFile GetOfflineFile(DateTime timestamp)
        {
            if (OfflineFiles.Count > 0)
            {
                if (IsManuallyLoaded)
                {
                    return OfflineFiles[0];
                }
                // Find offline file that contains the timestamp
                OfflineFile previousOfflineFile = null;
                OfflineFile nextOfflineFile = null;
                // Example: with files covering 10:00–11:00 and 12:00–13:00, 10:30 returns the
                // first directly, 11:30 in the gap returns the first as the closest earlier file,
                // 09:00 returns the first as the earliest later file, and 14:00 returns the
                // second.
                foreach (OfflineFile offlineFile in OfflineFiles)
                {
                    // If the time is within this offline file, return it
                    if (offlineFile.FirstLineTimestamp <= timestamp && offlineFile.LastLineTimestamp >= timestamp)
                    {
                        return offlineFile;
                    }
                    if (timestamp < offlineFile.FirstLineTimestamp)
                    {
                        if (nextOfflineFile == null || nextOfflineFile.FirstLineTimestamp > offlineFile.FirstLineTimestamp)
                        {
                            nextOfflineFile = offlineFile;
                            // The continue skips the after-the-file test, which cannot hold for a
                            // file that starts after the value.
                            continue;
                        }
                    }
                    if (timestamp > offlineFile.LastLineTimestamp)
                    {
                        // Timestamp is after this offline file
                        if (previousOfflineFile == null || previousOfflineFile.LastLineTimestamp < offlineFile.LastLineTimestamp)
                        {
                            previousOfflineFile = offlineFile;
                        }
                    }
                }

                // However, if the time is too late, take the previous offline file,
                if (previousOfflineFile != null)
                {
                    // Preferring the earlier file means a time in a gap shows the data just before
                    // it rather than just after it.
                    return previousOfflineFile;
                }
                return nextOfflineFile;
            }
            return null;
        }

        /// <summary>
        /// Same search keyed on line ids; with a single file, as in the manual case, every branch
        /// returns that file.
        /// </summary>
        public OfflineFile GetOfflineFile(int lineId)
        {
            if (OfflineFiles.Count > 0)
            {
                // Find offline file that contains the line id
                OfflineFile previousOfflineFile = null;
                OfflineFile nextOfflineFile = null;
                foreach (OfflineFile offlineFile in OfflineFiles)
                {
                    // If the line id is within this offline file, return it
                    if (offlineFile.FirstLineId <= lineId && offlineFile.LastLineId >= lineId)
                    {
                        return offlineFile;
                    }
                    if (lineId < offlineFile.FirstLineId)
                    {
                        if (nextOfflineFile == null || nextOfflineFile.FirstLineId > offlineFile.FirstLineId)
                        {
                            nextOfflineFile = offlineFile;
                            continue;
                        }
                    }
                    if (lineId > offlineFile.LastLineId)
                    {
                        // Line id is after this offline file
                        if (previousOfflineFile == null || previousOfflineFile.LastLineId < offlineFile.LastLineId)
                        {
                            previousOfflineFile = offlineFile;
                        }
                    }
                }

                // However, if the line id is too big, take the previous offline file,
                if (previousOfflineFile != null)
                {
                    return previousOfflineFile;
                }
                return nextOfflineFile;
            }
            return null;
        }

        /// <summary>
        /// Builds the index by concatenating each file's GetXml; an empty list gives an empty
        /// offlinefiles element.
        /// </summary>
        public string GetXml()
        {
            var xmlString = "<offlinefiles>";

            foreach (OfflineFile offlineFile in OfflineFiles)
            {
                xmlString += offlineFile.GetXml();
            }

            xmlString += "</offlinefiles>";
            return xmlString;
        }
    }
}
