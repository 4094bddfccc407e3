/*
 * Gathers recorder status on request and pushes it to the server as XML through the comm manager.
 * Execute checks its arguments and passes the command to ProcessCommand. Under a per-instance
 * lock, ProcessCommand runs one sender for each flag set in the command's InfoType: disk usage,
 * storage usage, archive progress and repair state. Each sender builds its own XML and calls
 * UpdateRecorderStatusData with a fixed key. Repair state is cached in static fields shared by
 * every instance, so an unchanged repair state is not sent twice.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Database;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
	/// <summary>
	/// Responsible for handling <see cref="CollectRecorderInfoCommand"/>.
	/// </summary>
	internal sealed class CollectRecorderInfoCommandHandler : ICommandHandler
	{
		#region Private fields

		/// <summary>
		/// Cache the last sent repair info object, to avoid sending the same thing repeatedly.
		/// </summary>
		private static object _lastRepairInfoSync = new object();
		/// <summary>
		/// Holds the last repair state actually passed to UpdateRecorderStatusData.
		/// SendRepairInfoToServer compares against it and replaces it only after that call returns.
		/// Because it is static, all instances of this handler share it.
		/// </summary>
		private static RepairInfo _lastRepairInfo = null;
		private IRecorderEnvironment environment;

		/// <summary>
		/// These properties read through environment on every access rather than capturing the
		/// services at construction.
		/// </summary>
		private IRecorderConfig RecorderConfig => environment.RecorderConfig;

		private IRecorderInfo RecorderInfo => environment.RecorderInfo;

		private IMediaDbManager MediaDbManager => environment.MediaDbManager;

		private IMediaDb MediaDb => environment.MediaDb;

		private ICommManager CommManager => environment.CommManager;

		/// <summary>
		/// Serializes ProcessCommand for this instance. Clone returns this, so clones share the
		/// same lock.
		/// </summary>
		private object lockObject = new object();
		#endregion Private fields

		#region Constructors

		/// <summary>
		/// Construct instance.
		/// </summary>
		/// <param name="recorderEnvironment">
		/// The environment.
		/// Must implement <see cref="IRecorderInfo"/>, <see cref="IMediaDbManager"/> and <see cref="ICommManager"/>,
		/// Must have a recording server and a database.
		/// </param>
		public CollectRecorderInfoCommandHandler(IRecorderEnvironment recorderEnvironment)
		{
			environment = recorderEnvironment;
		}
		#endregion

		#region Implementation of ICommandHandler

		/// <summary>
		/// Clone handler.
		/// </summary>
		public ICommandHandler Clone()
		{
			// The same object is handed back, so every clone shares the environment, the lock
			// object and the static repair cache.
			return this;
		}

		/// <summary>
		/// Execute command.
		/// </summary>
		/// <param name="command"></param>
		/// <param name="state"></param>
		/// <param name="responseSink"></param>
		public void Execute(CommandBase command, object state, IResponseSink responseSink)
		{
			CollectRecorderInfoCommand collectRecorderInfoCommand = command as CollectRecorderInfoCommand;
			if (collectRecorderInfoCommand == null)
			{
				throw new ArgumentException("Command/Command handler type mismatch", "command");
			}

			// The state must implement ICallContextInfo, or the call is rejected before any data
			// is collected.
			ICallContextInfo callContextInfo = state as ICallContextInfo;
			if (callContextInfo == null)
			{
				throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
			}

			if (responseSink == null)
			{
				throw new ArgumentNullException("responseSink");
			}

			// ProcessCommand turns every exception except OutOfMemoryException into an
			// ExceptionResponse, so a response still reaches the sink when a sender fails.
			ResponseBase response = ProcessCommand(collectRecorderInfoCommand);
			responseSink.AddResponse(response);
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Process the incoming command.
		/// </summary>
		/// <param name="cmd">Incoming command.</param>
		/// <returns>Success if the command was processed well.</returns>
		private ResponseBase ProcessCommand(CollectRecorderInfoCommand cmd)
		{
			try
			{
				lock (lockObject)
				{
					// The flags are handled in a fixed order: disk usage, storage usage, archive
					// info, then repair info. IsClosing is checked before each one. If closing
					// begins partway through, updates already sent stay sent and the caller still
					// gets a FailResponse. Example: InfoType with DiskUsageInfo and RepairInfo,
					// where closing starts after the disk update, gives one update plus a
					// FailResponse.
					if (cmd.InfoType.HasFlag(RecorderInfoTypes.DiskUsageInfo))
					{
						if (RecorderInfo.IsClosing)
						{
							return new FailResponse();
						}

						SendDiskUsageToServer(cmd.UseCache);
					}

					if (cmd.InfoType.HasFlag(RecorderInfoTypes.StorageUsageInfo))
					{
						if (RecorderInfo.IsClosing)
						{
							return new FailResponse();
						}

						SendStorageUsageToServer(cmd.UseCache);
					}

					if (cmd.InfoType.HasFlag(RecorderInfoTypes.ArchiveInfo))
					{
						if (RecorderInfo.IsClosing)
						{
							return new FailResponse();
						}

						SendArchiveInfoToServer();
					}

					if (cmd.InfoType.HasFlag(RecorderInfoTypes.RepairInfo))
					{
						if (RecorderInfo.IsClosing)
						{
							return new FailResponse();
						}

						SendRepairInfoToServer();
					}
				}
			}
			catch (OutOfMemoryException)
			{
				// OutOfMemoryException is rethrown to the caller instead of being wrapped like
				// other exceptions below.
				throw;
			}
			catch (Exception ex)
			{
				return new ExceptionResponse(ex);
			}

			return new SuccessResponse();
		}

		private void SendDiskUsageToServer(bool useCache)
		{
			// A failover install sends no disk usage. The method returns quietly, and
			// ProcessCommand still reports success.
			if (RecorderConfig.FailoverServer.InstalledAsFailoverServer)
			{
				return;
			}

			DatabaseFileSystemDiskUsage[] filesystemDiskUsage;
			try
			{
				filesystemDiskUsage = MediaDb.ListFileSystemDiskUsage(useCache);
			}
			catch (DatabaseException)
			{
				// A database failure skips this one update without failing the whole command.
				return;
			}

			string xml = GetDiskUsageXml(filesystemDiskUsage, DateTime.Now);
			CommManager.UpdateRecorderStatusData("DiskUsage", xml);
		}

		/// <summary>
		/// The report time is a parameter instead of a clock read, so the output depends only on
		/// the arguments.
		/// </summary>
		internal static string GetDiskUsageXml(DatabaseFileSystemDiskUsage[] filesystemDiskUsage, DateTime reportTime)
		{
			StringBuilder returnBuilder = new StringBuilder();
			string xml;
			using (StringWriter sw = new StringWriter(returnBuilder, CultureInfo.InvariantCulture))
			{
				using (XmlTextWriter writer = new XmlTextWriter(sw))
				{
					writer.Formatting = Formatting.Indented;
					writer.WriteStartDocument();
					writer.WriteStartElement("DiskUsage");
					// The "o" round-trip format with invariant culture keeps the timestamp
					// independent of machine culture.
					writer.WriteAttributeString("LocalTime", reportTime.ToString("o", CultureInfo.InvariantCulture));
					foreach (DatabaseFileSystemDiskUsage disk in filesystemDiskUsage)
					{
						writer.WriteStartElement("Disk");
						writer.WriteAttributeString("Path", disk.Path);
						writer.WriteAttributeString("Size", disk.TotalDriveSpace.ToString(CultureInfo.InvariantCulture));
						writer.WriteAttributeString("MediaData", disk.UsedMediaSpace.ToString(CultureInfo.InvariantCulture));
						writer.WriteAttributeString("LockedData", disk.LockedMediaSpace.ToString(CultureInfo.InvariantCulture));

						// usedSpace is the larger of drive use and media use, so OtherData never
						// drops below zero. UsedDriveSpace 80 and UsedMediaSpace 50 give OtherData
						// 30. UsedDriveSpace 80 and UsedMediaSpace 90 give usedSpace 90 and
						// OtherData 0.
						ulong usedSpace = disk.UsedDriveSpace;
						if (disk.UsedMediaSpace > disk.UsedDriveSpace)
						{
							usedSpace = disk.UsedMediaSpace;
						}

						ulong anyData = usedSpace - disk.UsedMediaSpace;
						writer.WriteAttributeString("OtherData", anyData.ToString(CultureInfo.InvariantCulture));

						// Free is worked out from drive totals alone, independent of the media
						// figures above.
						writer.WriteAttributeString("Free", (disk.TotalDriveSpace - disk.UsedDriveSpace).ToString(CultureInfo.InvariantCulture));
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
					writer.WriteEndDocument();
				}
			}

			xml = returnBuilder.ToString();
			return xml;
		}

		private void SendStorageUsageToServer(bool useCache)
		{
			if (RecorderConfig.FailoverServer.InstalledAsFailoverServer)
			{
				return;
			}

			StringBuilder returnBuilder = new StringBuilder();
			string xml;
			using (StringWriter sw = new StringWriter(returnBuilder, CultureInfo.InvariantCulture))
			{
				using (XmlTextWriter writer = new XmlTextWriter(sw))
				{
					writer.Formatting = Formatting.Indented;
					writer.WriteStartDocument();
					writer.WriteStartElement("StorageUsage");
					writer.WriteAttributeString("LocalTime", DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
					// One channel is opened for all banks and passed into every WriteBankInfoXml
					// call. The finally block closes it even when the loops return early.
					RawDbChannel channel = null;
					try
					{
						channel = MediaDb.CreateChannel();

						foreach (RecordingStorage recordingStorage in MediaDbManager.RecordingStorages)
						{
							// Returning here while closing leaves the document unfinished and
							// skips UpdateRecorderStatusData, so no partial storage report is
							// sent.
							if (RecorderInfo.IsClosing)
							{
								return;
							}

							WriteBankInfoXml(writer, recordingStorage, "RecordingStorage", useCache, channel);
						}

						// Archive storages follow recording storages inside the same StorageUsage
						// element; the bank Type attribute tells them apart.
						foreach (ArchiveStorage archiveStorage in MediaDbManager.ArchiveStorages)
						{
							if (RecorderInfo.IsClosing)
							{
								return;
							}

							WriteBankInfoXml(writer, archiveStorage, "ArchiveStorage", useCache, channel);
						}
					}
					finally
					{
						if (channel != null)
						{
							channel.Close();
						}
					}

					writer.WriteEndElement();
					writer.WriteEndDocument();
				}
			}

			xml = returnBuilder.ToString();
			CommManager.UpdateRecorderStatusData("StorageUsage", xml);
		}

		private void SendArchiveInfoToServer()
		{
			// A null result sends nothing. A non-null array, even an empty one, is converted and
			// sent.
			ArchiveLinkProgress[] progress = MediaDbManager.RequestArchiveInformation();
			if (progress != null)
			{
				string xml = CollectRecorderInfoCommandXmlConverter.ConvertArchivingProgressInfoToXML(progress);
				CommManager.UpdateRecorderStatusData("ArchiveInfo", xml);
			}
		}

		private void SendRepairInfoToServer()
		{
			RepairInfo repairInfo = null;

			try
			{
				// A database error or a null result leaves the cache untouched and sends nothing.
				repairInfo = MediaDb.RepairInformationDatabase();
			}
			catch (DatabaseException)
			{
				return;
			}

			if (repairInfo == null)
			{
				return;
			}

			// The static lock makes the compare, the send and the cache update one step across all
			// instances, so two handlers cannot both send the same change.
			lock (_lastRepairInfoSync)
			{
				// Only IsRepairing, Progress and BeginTime are compared. If all three match the
				// last values sent, the update is skipped. The first call always sends, because
				// the cache starts as null.
				if (_lastRepairInfo != null &&
					_lastRepairInfo.IsRepairing == repairInfo.IsRepairing &&
					_lastRepairInfo.Progress == repairInfo.Progress &&
					_lastRepairInfo.BeginTime == repairInfo.BeginTime)
				{
					// no change, do not send
					return;
				}

				XDocument doc = new XDocument(
					new XElement("RepairInfo",
								 new XElement("IsRepairing",
											  repairInfo.IsRepairing.ToString()),
								 new XElement("Progress",
											  repairInfo.Progress.ToString(CultureInfo.InvariantCulture)),
								 new XElement("BeginTime",
											  repairInfo.BeginTime.ToString("o", CultureInfo.InvariantCulture))));
				string xml = doc.ToString();
				CommManager.UpdateRecorderStatusData("RepairInfo", xml);

				// The cache is updated only after UpdateRecorderStatusData returns. If that call
				// throws, the older value stays cached and the next request tries again.
				_lastRepairInfo = repairInfo;
			}
		}

		/// <summary>
		/// Writes exactly one Bank element per storage. The checks run in order, and the first
		/// failure writes an error Bank instead of real sizes. Unavailable and mounted gives 10000,
		/// unavailable and unmounted gives 10004, and a database error reading usage gives 10001. A
		/// null usage result gives 10000, a database error in BankHasData gives 10003, and zero
		/// used plus zero available space gives 10002.
		/// </summary>
		private void WriteBankInfoXml(XmlTextWriter writer, DatabaseStorageBase storage, string bankType, bool useCache, RawDbChannel channel)
		{
			if (!storage.IsAvailable)
			{
				if (storage.IsMounted)
				{
					WriteBankInfoErrorXml(writer, storage.Id.ToString(), bankType, 10000, "Storage is unavailable.");
					return;
				}

				WriteBankInfoErrorXml(writer, storage.Id.ToString(), bankType, 10004, "Storage is unmounted.");
				return;
			}

			DatabaseDiskUsage result;
			bool bankHasData;
			try
			{
				result = storage.DiskUsageInformationBank(useCache, channel);
			}
			catch (DatabaseException ex)
			{
				WriteBankInfoErrorXml(writer, storage.Id.ToString(), bankType, 10001, "DiskUsageInformationBank threw DatabaseException. Message: " + ex.Message);
				return;
			}

			if (result == null)
			{
				WriteBankInfoErrorXml(writer, storage.Id.ToString(), bankType, 10000, "Storage is unavailable.");
				return;
			}

			try
			{
				bankHasData = MediaDb.BankHasData(storage.Path, storage.InstanceFolderName, channel);
			}
			catch (DatabaseException ex)
			{
				WriteBankInfoErrorXml(writer, storage.Id.ToString(), bankType, 10003, "BankHasData threw DatabaseException. Message: " + ex.Message);
				return;
			}

			// Zero used together with zero available is treated as missing data, not an empty
			// bank. A bank with UsedSpace 0 and AvailableSpace 500 still reports normally.
			if (result.UsedSpace == 0 && result.AvailableSpace == 0)
			{
				WriteBankInfoErrorXml(writer, storage.Id.ToString(), bankType, 10002, "Disk usage information not available");
				return;
			}

			writer.WriteStartElement("Bank");
			writer.WriteAttributeString("Type", bankType);
			writer.WriteAttributeString("Id", storage.Id.ToString().ToUpperInvariant());         // Important, since it value is used in calling client to calculate further more.
			writer.WriteAttributeString("UsedSize", result.UsedSpace.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("LockedUsedSize", result.LockedSpace.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("AnyTablesWithData", bankHasData.ToString(CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}

		/// <summary>
		/// An error Bank carries -1 for both sizes plus ErrorNumber and Error attributes. It keeps
		/// the same Type and upper-cased Id as a normal Bank, so both kinds can be matched the same
		/// way.
		/// </summary>
		private static void WriteBankInfoErrorXml(XmlTextWriter writer, string id, string bankType, int errorNumber, string errorMessage)
		{
			writer.WriteStartElement("Bank");
			writer.WriteAttributeString("Type", bankType);
			writer.WriteAttributeString("Id", id.ToUpperInvariant());         // Important, since it value is used in calling client to calculate further more.
			writer.WriteAttributeString("UsedSize", "-1");
			writer.WriteAttributeString("LockedUsedSize", "-1");
			writer.WriteAttributeString("ErrorNumber", errorNumber.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Error", errorMessage);
			writer.WriteEndElement();
		}
		#endregion
	}
}
