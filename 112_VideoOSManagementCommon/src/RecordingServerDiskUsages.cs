using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Defines a disk on a Recording Server
    /// </summary>
    public class RecordingServerDiskUsage
    {
        /// <summary>
        /// Path of the disk
        /// </summary>
        public string Path
        {
            get;
            internal set;
        }

        /// <summary>
        /// Total size of the disk in bytes
        /// Size = MediaData + OtherData + Free
        /// </summary>
        public long TotalSize
        {
            get;
            internal set;
        }

        /// <summary>
        /// Space occupied by the data that is recorded by the Recording Server
        /// Size = MediaData + OtherData + Free
        /// </summary>
        public long MediaData
        {
            get;
            internal set;
        }

        /// <summary>
        /// Space occupied by the data that is not recorded by the Recording Server
        /// Size = MediaData + OtherData + Free
        /// </summary>
        public long OtherData
        {
            get;
            internal set;
        }

        /// <summary>
        /// Available space on the disk
        /// Size = MediaData + OtherData + Free
        /// </summary>
        public long Free
        {
            get;
            internal set;
        }

        /// <summary>
        /// Time and date of last update
        /// </summary>
        public DateTimeOffset LastUpdated
        {
            get;
            internal set;
        }
    }

    /// <summary>
    /// Represents all disks on the RecordingServer
    /// </summary>
    public class RecordingServerDiskUsages : List<RecordingServerDiskUsage>
    {
        /// <summary>
        /// Create an object from xml
        /// </summary>
        /// <param name="diskUsageXml">XML</param>
        /// <returns>Object with disk usages</returns>
        public static RecordingServerDiskUsages GetFromXml(string diskUsageXml)
        {
            RecordingServerDiskUsages DiskUsages = new RecordingServerDiskUsages();
            using (var strReader = new StringReader(diskUsageXml))
            {
                // A document containing a DTD is rejected with XmlException instead of being
                // processed.
                XmlReader xmlReader = new XmlTextReader(strReader) { DtdProcessing = DtdProcessing.Prohibit };

                if (xmlReader.ReadToFollowing(@"DiskUsage"))
                {
                    // Attribute LocalTime
                    DateTimeOffset lastUpdated;
                    // All disks share this one timestamp. "o" is the round-trip format, and
                    // AssumeUniversal treats a value without an offset as UTC. A missing attribute
                    // gives null and fails the parse.
                    if (!DateTimeOffset.TryParseExact(xmlReader.GetAttribute(@"LocalTime"), @"o", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out lastUpdated))
                    {
                        throw new ArgumentException(@"Invalid disk usage xml - LocalTime attribute can not be parsed");
                    }

                    // Element Disk
                    if (xmlReader.ReadToDescendant(@"Disk"))
                    {
                        do
                        {
                            RecordingServerDiskUsage DiskUsage = new RecordingServerDiskUsage();
                            DiskUsage.LastUpdated = lastUpdated;

                            // Attribute Path
                            DiskUsage.Path = xmlReader.GetAttribute(@"Path");

                            // A Disk with a missing or empty Path is skipped silently and its size
                            // attributes are not checked. Because of this the result can be empty
                            // even though a Disk element exists.
                            if (!string.IsNullOrEmpty(DiskUsage.Path))
                            {
                                long value;

                                // Attribute Size
                                if (long.TryParse(xmlReader.GetAttribute(@"Size"), out value))
                                {
                                    DiskUsage.TotalSize = value;
                                }
                                else
                                {
                                    throw new ArgumentException(@"Invalid disk usage xml - Size attribute can not be parsed");
                                }

                                // Attribute MediaData
                                if (long.TryParse(xmlReader.GetAttribute(@"MediaData"), out value))
                                {
                                    DiskUsage.MediaData = value;
                                }
                                else
                                {
                                    throw new ArgumentException(@"Invalid disk usage xml - MediaData attribute can not be parsed");
                                }

                                // Attribute OtherData
                                if (long.TryParse(xmlReader.GetAttribute(@"OtherData"), out value))
                                {
                                    DiskUsage.OtherData = value;
                                }
                                else
                                {
                                    throw new ArgumentException(@"Invalid disk usage xml - OtherData attribute can not be parsed");
                                }

                                // Attribute Free
                                if (long.TryParse(xmlReader.GetAttribute(@"Free"), out value))
                                {
                                    DiskUsage.Free = value;
                                }
                                else
                                {
                                    throw new ArgumentException(@"Invalid disk usage xml - Free attribute can not be parsed");
                                }

                                DiskUsages.Add(DiskUsage);
                            }
                        }
                        while (xmlReader.ReadToNextSibling(@"Disk"));
                    }
                    else
                    {
                        // At least one Disk element is required, even though every Disk may still
                        // be skipped for lacking a Path.
                        throw new ArgumentException(@"Invalid disk usage xml - Disk element not found");
                    }
                }
                else
                {
                    throw new ArgumentException(@"Invalid disk usage xml - DiskUsage element not found");
                }
            }
            // Every entry added here has a non-empty Path and all four sizes parsed.
            return DiskUsages;
        }
    }
}
