/*
 * Defines a command carrying an info type and a cache flag, and a static converter that turns
 * archive link progress into an indented XML document. The root is archive_info, with one
 * bank_pair_progress element per link. Each of these holds source_bank and destination_bank
 * elements, each with a path and an alternate_id. Each has one element per pool, named
 * low_priority or high_priority, with its progress and begin_time. A null array gives an empty
 * string. An empty array gives a document with an empty root.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Common.Integration.Command;
using VideoOS.Database;

namespace VideoOS.Recorder
{
    internal sealed class CollectRecorderInfoCommand : CommandBase
    {
        public RecorderInfoTypes InfoType { get; private set; }

        public bool UseCache {get; private set; }

		public CollectRecorderInfoCommand(RecorderInfoTypes infoType, bool useCache)
        {
            InfoType = infoType;
            UseCache = useCache;
        }

		public override string ToString()
		{
			return GetType().Name;
		}
	}

	internal sealed class CollectRecorderInfoCommandXmlConverter
	{
		private static void WriteArchiveProgressStorage(XmlTextWriter writer, string tag,
															string Path, string ID)
		{
			writer.WriteStartElement(tag);
			writer.WriteElementString("path", Path);
			writer.WriteElementString("alternate_id", ID);
			writer.WriteEndElement();
		}

		private static string ArchivePoolProgressAsString(ArchivePoolType poolType)
		{
			switch (poolType)
			{
				case ArchivePoolType.LowPriority:
					return "low_priority";
				case ArchivePoolType.HighPriority:
					return "high_priority";
			}
			// Any other pool value throws, aborting the whole conversion with no partial XML
			// returned.
			throw new ArgumentException("Unknown pool type", "poolType");
		}

		private static void WriteArchivePoolProgress(XmlTextWriter writer, ArchivePoolProgress poolProgress)
		{
			writer.WriteStartElement(ArchivePoolProgressAsString(poolProgress.Pool));

			// Invariant culture keeps the decimal format the same on every machine.
			writer.WriteElementString("progress", poolProgress.Progress.ToString(CultureInfo.InvariantCulture));
			// The round-trip "o" format keeps fractional seconds and the DateTime kind.
			writer.WriteElementString("begin_time", poolProgress.BeginTime.ToString("o", CultureInfo.InvariantCulture));

			writer.WriteEndElement();
		}

		private static void WriteStorageProgress(XmlTextWriter writer, ArchiveLinkProgress archiveLinkProgress)
		{
			writer.WriteStartElement("bank_pair_progress");

			WriteArchiveProgressStorage(writer, "source_bank",
										archiveLinkProgress.SourceBankPath,
										archiveLinkProgress.SourceBankID);

			WriteArchiveProgressStorage(writer, "destination_bank",
										archiveLinkProgress.DestinationBankPath,
										archiveLinkProgress.DestinationBankID);

            // A null pool list yields a pair element holding only the two bank elements.
            if (archiveLinkProgress.PoolProgress != null)
            {
                foreach (ArchivePoolProgress poolProgress in archiveLinkProgress.PoolProgress)
                {
                    WriteArchivePoolProgress(writer, poolProgress);
                }
            }
			writer.WriteEndElement();
		}

		public static string ConvertArchivingProgressInfoToXML(ArchiveLinkProgress[] archiveLinkProgresses)
		{
			if (archiveLinkProgresses == null)
				return string.Empty;

			StringBuilder sb = new StringBuilder();
			// The XML declaration takes its encoding from the StringWriter, which reports UTF-16.
			using (StringWriter writeString = new StringWriter(sb, CultureInfo.InvariantCulture))
			{
				using (XmlTextWriter writer = new XmlTextWriter(writeString))
				{
					writer.Formatting = Formatting.Indented;
					writer.WriteStartDocument();
					writer.WriteStartElement("archive_info");

					foreach (ArchiveLinkProgress archivedProgress in archiveLinkProgresses)
					{
						WriteStorageProgress(writer, archivedProgress);
					}

					writer.WriteEndElement();
					writer.WriteEndDocument();
				}
			}
			// Read only after both writers are disposed, so all buffered output has been flushed
			// into the builder.
			string computedXML = sb.ToString();
			return computedXML;
		}
	}
}
