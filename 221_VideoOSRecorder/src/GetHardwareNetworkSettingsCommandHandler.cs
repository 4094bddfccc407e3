/*
 * Answers a request for one hardware device's IP, gateway and mask. Execute checks the command and
 * response sink, then calls GetNetworkSettings. That method finds the hardware through the
 * environment's device provider and refuses hardware that is disabled, blocked or not started.
 * Otherwise it asks the device for its network configuration XML, parses it into InterfaceList,
 * NetworkInterface and InterfaceAddress objects, and picks the address whose interface MAC and IP
 * both match the hardware. Most failures are written to the engine logger, the log manager and the
 * system log, and are returned as ErrorResponse codes. Three of those codes make Execute schedule
 * the same command again five seconds later instead of answering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.Interfaces.Scheduler;
using VideoOS.Common.SharedTimeProfile;
using VideoOS.IO.Drivers;
using VideoOS.Recorder.ObjectModel;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Recorder
{
	/// <summary>
	/// Holds no per-request state; everything it needs is read through the recorder environment
	/// each time it is used.
	/// </summary>
	internal sealed class GetHardwareNetworkSettingsCommandHandler : ICommandHandler
	{
		/// <summary>
		/// The only field. The logger, log manager and device provider properties below read
		/// through it on every access instead of caching.
		/// </summary>
		private readonly IRecorderEnvironment _recorderEnvironment;

		private ILogManager LogManager
		{
			get => _recorderEnvironment.LogManager;
		}

		private ILogger RecorderLog
		{
			get => _recorderEnvironment.EngineLogger;
		}

		private IDeviceProvider DeviceProvider
		{
			get => _recorderEnvironment.DeviceProvider;
		}

		public GetHardwareNetworkSettingsCommandHandler(IRecorderEnvironment recorderEnvironment)
		{
			if (recorderEnvironment == null)
			{
				throw new ArgumentNullException(nameof(recorderEnvironment));
			}

			_recorderEnvironment = recorderEnvironment;
		}

		/// <summary>
		/// Returning the same instance works because nothing here changes between calls; every
		/// Clone shares the one environment reference.
		/// </summary>
		public ICommandHandler Clone()
		{
			return this;
		}

		public void Execute(CommandBase command, object state, IResponseSink responseSink)
		{

			// These two checks sit outside the try block, so a wrong command type or a null sink
			// throws to the caller instead of becoming an ErrorResponse.
			if (!(command is GetHardwareNetworkSettingsCommand cmd))
			{
				throw new ArgumentException(@"Command/Command handler type mismatch", nameof(command));
			}

			if (responseSink == null)
			{
				throw new ArgumentNullException(nameof(responseSink));
			}

			ResponseBase response;
			try
			{
				response = GetNetworkSettings(cmd);
				// When the command is rescheduled, nothing goes to the sink now. The scheduled run
				// is given the same sink and answers later. Scheduling happens inside the try, so
				// an exception while scheduling is reported as ERROR_OTHER.
				if (RescheduleCommandIfNeeded(cmd, response, responseSink))
				{
					return;
				}
			}
			catch (OutOfMemoryException)
			{
				// Out-of-memory is rethrown rather than turned into a response.
				throw;
			}
			catch (Exception e)
			{
				// Catches whatever GetNetworkSettings lets through: XML parse errors,
				// InvalidInterfaceXmlFormatException from the parsers, and the ArgumentException
				// thrown when no interface is enabled. All of them become ERROR_OTHER carrying the
				// exception message.
				RecorderLog.LogError("(GetHardwareNetworkSettingsCommand) GetHardwareNetworkSettings encountered an unknown exception: {0}. HardwareId: {1}", e.ToString(), cmd.HardwareId);
				responseSink.AddResponse(new ErrorResponse(ErrorResponse.ERROR_OTHER, @"Exception generated: " + e.Message));
				return;
			}
			responseSink.AddResponse(response);
		}

		/// <summary>
		/// Returns true only when the response carries one of three retryable codes and the command
		/// is still under its reschedule limit. The counter lives on the command object, so it
		/// carries across attempts; once RescheduledTimes reaches MaxReschedule, the error goes to
		/// the sink.
		/// </summary>
		private bool RescheduleCommandIfNeeded(GetHardwareNetworkSettingsCommand command, ResponseBase response, IResponseSink responseSink)
		{
			// Success responses and FailResponse give null here. The null-conditional comparisons
			// are then false, so those responses are never rescheduled.
			var error = response as ErrorResponse;
			if (error?.ErrorCode == ErrorResponse.ERROR_HARDWARENOACCESS ||
				error?.ErrorCode == ErrorResponse.ERROR_HARDWARENOTSTARTED ||
				error?.ErrorCode == ErrorResponse.ERROR_HARDWARENOINTERFACE)
			{
				if (command.RescheduledTimes < GetHardwareNetworkSettingsCommand.MaxReschedule)
				{
					command.RescheduledTimes++;

					ScheduledCommand scheduledCommand = new ScheduledCommand(command);
					// The retry runs asynchronously, and its eventual response goes to the sink
					// this call was given.
					scheduledCommand.ExecuteAsync = true;
					scheduledCommand.ResponseSink = responseSink;
					_recorderEnvironment.Scheduler.ScheduleTask(scheduledCommand, TimeSpan.FromSeconds(5));

					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks run in a fixed order: lookup, enabled, blocked, started, then the device query.
		/// An unknown hardware id returns a bare FailResponse, without logging and without retry.
		/// </summary>
		private ResponseBase GetNetworkSettings(GetHardwareNetworkSettingsCommand cmd)
		{
			IHardware hardware = DeviceProvider.GetHardware(cmd.HardwareId);
			if (hardware == null)
			{
				return new FailResponse();
			}

			if (!hardware.Enabled)
			{
				RecorderLog.LogError("(GetHardwareNetworkSettingsCommand) Hardware is not enabled. HardwareId: {0}", cmd.HardwareId);
				LogManager.AddLogEntry(VideoOS.Common.Integration.LogEntryId.ErrorHardwareNotEnabled,
					hardware.Name);
				VideoOS.Common.Integration.Logging.AuditAndSystemLoggerExtensions.SystemLog(_recorderEnvironment.AuditAndSystemLogger,
					LogLevel.Error,
					VideoOS.Common.Integration.LogEntryId.ErrorHardwareNotEnabled,
					_recorderEnvironment.RecorderInfo.RecorderId,
					_recorderEnvironment.RecorderInfo.DisplayName,
					SourceType.Recorder,
					() => LogDefinitions.ErrorHardwareNotEnabled,
					hardware.Name);
				return new ErrorResponse(ErrorResponse.ERROR_DISABLED, "Hardware is not enabled");
			}

			if (hardware.Blocked)
			{
				RecorderLog.LogError("(GetHardwareNetworkSettingsCommand) Hardware is blocked. HardwareId: {0}", cmd.HardwareId);
				LogManager.AddLogEntry(VideoOS.Common.Integration.LogEntryId.ErrorHardwareBlocked,
					hardware.Name);
				VideoOS.Common.Integration.Logging.AuditAndSystemLoggerExtensions.SystemLog(_recorderEnvironment.AuditAndSystemLogger,
					LogLevel.Error,
					VideoOS.Common.Integration.LogEntryId.ErrorHardwareBlocked,
					_recorderEnvironment.RecorderInfo.RecorderId,
					_recorderEnvironment.RecorderInfo.DisplayName,
					SourceType.Recorder,
					() => LogDefinitions.ErrorHardwareBlocked,
					hardware.Name);
				return new ErrorResponse(ErrorResponse.ERROR_BLOCKED, "Hardware is blocked");
			}

			// ERROR_HARDWARENOTSTARTED is one of the retryable codes, so hardware that is still
			// starting is asked again every five seconds until the limit.
			if (!hardware.IsStarted)
			{
				RecorderLog.LogError("(GetHardwareNetworkSettingsCommand) Hardware is not started. HardwareId: {0}", cmd.HardwareId);
				LogManager.AddLogEntry(VideoOS.Common.Integration.LogEntryId.ErrorHardwareNotStarted,
					hardware.Name);
				VideoOS.Common.Integration.Logging.AuditAndSystemLoggerExtensions.SystemLog(_recorderEnvironment.AuditAndSystemLogger,
					LogLevel.Error,
					VideoOS.Common.Integration.LogEntryId.ErrorHardwareNotStarted,
					_recorderEnvironment.RecorderInfo.RecorderId,
					_recorderEnvironment.RecorderInfo.DisplayName,
					SourceType.Recorder,
					() => LogDefinitions.ErrorHardwareNotStarted,
					hardware.Name);
				return new ErrorResponse(ErrorResponse.ERROR_HARDWARENOTSTARTED, "The hardware is not started");
			}

			// Only the HardwareNetworkSettingsManagement exceptions are caught here. Parse and
			// argument errors raised in this block go up to Execute.
			try
			{
				var interfaces = hardware.GetNetworkConfiguration();
				var response = InterfaceList.CreateFromXml(interfaces);
				var candidateInterfaceAddress = ChooseMatchingNetworkInterfaceAddress(response, hardware);

				// Null means the URI host was not an IP, or no address matched on both MAC and IP.
				if (candidateInterfaceAddress != null)
				{
					// IP, gateway and mask are passed on exactly as the device's XML gave them, as
					// strings.
					return new GetHardwareNetworkSettingsResponse(
						cmd.HardwareId,
						candidateInterfaceAddress.IP,
						null,
						candidateInterfaceAddress.Gateway,
						candidateInterfaceAddress.Mask);
				}

				RecorderLog.LogError("(GetHardwareNetworkSettingsCommand) Unable to find a suitable network interface address. Hardware Id: {0}", hardware.Id);
				LogManager.AddLogEntry(VideoOS.Common.Integration.LogEntryId.NetworkSettingsManagementErrorNoSuitableInterfaceAddress, hardware.Name);
				VideoOS.Common.Integration.Logging.AuditAndSystemLoggerExtensions.SystemLog(_recorderEnvironment.AuditAndSystemLogger,
					LogLevel.Error,
					VideoOS.Common.Integration.LogEntryId.NetworkSettingsManagementErrorNoSuitableInterfaceAddress,
					_recorderEnvironment.RecorderInfo.RecorderId,
					_recorderEnvironment.RecorderInfo.DisplayName,
					SourceType.Recorder,
					() => LogDefinitions.NetworkSettingsManagementErrorNoSuitableInterfaceAddress,
					hardware.Name);
				// This code is retryable, so a device whose reported addresses do not yet match is
				// queried again.
				return new ErrorResponse(ErrorResponse.ERROR_HARDWARENOINTERFACE, "Unable to find a suitable network interface address");
			}
			catch (HardwareNetworkSettingsManagementUnsupportedException ex)
			{
				RecorderLog.LogError("(GetHardwareNetworkSettingsCommand) Hardware would not return network settings. Hardware user handling is not supported on this device. Id: {0}; Error: {1}", hardware.Id, ex.Message);
				LogManager.AddLogEntry(VideoOS.Common.Integration.LogEntryId.NetworkSettingsManagementErrorUnsupported, hardware.Name);
				VideoOS.Common.Integration.Logging.AuditAndSystemLoggerExtensions.SystemLog(_recorderEnvironment.AuditAndSystemLogger,
					LogLevel.Error,
					VideoOS.Common.Integration.LogEntryId.NetworkSettingsManagementErrorUnsupported,
					_recorderEnvironment.RecorderInfo.RecorderId,
					_recorderEnvironment.RecorderInfo.DisplayName,
					SourceType.Recorder,
					() => LogDefinitions.NetworkSettingsManagementErrorUnsupported,
					hardware.Name);
				return new ErrorResponse(ErrorResponse.ERROR_UNSUPPORTED, "The hardware does not support user handling");
			}
			catch (HardwareNetworkSettingsManagementUnknownResultException ex)
			{
				RecorderLog.LogError("(GetHardwareNetworkSettingsCommand) Hardware would not return network settings. The hardware returned an unknown result code. Id: {0}; Error: {1}", hardware.Id, ex.Message);
				LogManager.AddLogEntry(VideoOS.Common.Integration.LogEntryId.NetworkSettingsManagementErrorUnknown, hardware.Name);
				VideoOS.Common.Integration.Logging.AuditAndSystemLoggerExtensions.SystemLog(_recorderEnvironment.AuditAndSystemLogger,
					LogLevel.Error,
					VideoOS.Common.Integration.LogEntryId.NetworkSettingsManagementErrorUnknown,
					_recorderEnvironment.RecorderInfo.RecorderId,
					_recorderEnvironment.RecorderInfo.DisplayName,
					SourceType.Recorder,
					() => LogDefinitions.NetworkSettingsManagementErrorUnknown,
					hardware.Name);
				return new ErrorResponse(ErrorResponse.ERROR_UNKNOWN, "The hardware returned an unknown result code");
			}
			catch (HardwareNetworkSettingsManagementDeviceErrorException ex)
			{
				// Device errors and unknown errors share a log entry id and ERROR_UNKNOWN with the
				// generic case; only the text differs.
				RecorderLog.LogError("(GetHardwareNetworkSettingsCommand) Hardware encountered an error. Id: {0}; Error: {1}", hardware.Id, ex.Message);
				LogManager.AddLogEntry(VideoOS.Common.Integration.LogEntryId.NetworkSettingsManagementErrorUnknown, hardware.Name);
				VideoOS.Common.Integration.Logging.AuditAndSystemLoggerExtensions.SystemLog(_recorderEnvironment.AuditAndSystemLogger,
					LogLevel.Error,
					VideoOS.Common.Integration.LogEntryId.NetworkSettingsManagementErrorUnknown,
					_recorderEnvironment.RecorderInfo.RecorderId,
					_recorderEnvironment.RecorderInfo.DisplayName,
					SourceType.Recorder,
					() => LogDefinitions.NetworkSettingsManagementErrorUnknown,
					hardware.Name);
				return new ErrorResponse(ErrorResponse.ERROR_UNKNOWN, "The hardware encountered an error");
			}
			catch (HardwareNetworkSettingsManagementUnknownErrorException ex)
			{
				RecorderLog.LogError("(GetHardwareNetworkSettingsCommand) Hardware encountered an unknown error. Id: {0}; Error: {1}", hardware.Id, ex.Message);
				LogManager.AddLogEntry(VideoOS.Common.Integration.LogEntryId.NetworkSettingsManagementErrorUnknown, hardware.Name);
				VideoOS.Common.Integration.Logging.AuditAndSystemLoggerExtensions.SystemLog(_recorderEnvironment.AuditAndSystemLogger,
					LogLevel.Error,
					VideoOS.Common.Integration.LogEntryId.NetworkSettingsManagementErrorUnknown,
					_recorderEnvironment.RecorderInfo.RecorderId,
					_recorderEnvironment.RecorderInfo.DisplayName,
					SourceType.Recorder,
					() => LogDefinitions.NetworkSettingsManagementErrorUnknown,
					hardware.Name);
				return new ErrorResponse(ErrorResponse.ERROR_UNKNOWN, "The hardware encountered an unknown error");
			}
			catch (HardwareNetworkSettingsManagementNoAccessException ex)
			{
				// No access maps to ERROR_HARDWARENOACCESS, which Execute treats as retryable.
				RecorderLog.LogError("(GetHardwareNetworkSettingsCommand) There is no access to the hardware. Id: {0}; Error: {1}", hardware.Id, ex.Message);
				LogManager.AddLogEntry(VideoOS.Common.Integration.LogEntryId.ErrorNoHardwareAccess, hardware.Name);
				VideoOS.Common.Integration.Logging.AuditAndSystemLoggerExtensions.SystemLog(_recorderEnvironment.AuditAndSystemLogger,
					LogLevel.Error,
					VideoOS.Common.Integration.LogEntryId.ErrorNoHardwareAccess,
					_recorderEnvironment.RecorderInfo.RecorderId,
					_recorderEnvironment.RecorderInfo.DisplayName,
					SourceType.Recorder,
					() => LogDefinitions.ErrorNoHardwareAccess,
					hardware.Name);
				return new ErrorResponse(ErrorResponse.ERROR_HARDWARENOACCESS, "There is no access to the hardware.");
			}
			catch (HardwareNetworkSettingsManagementException ex)
			{
				// Catches any HardwareNetworkSettingsManagementException the clauses above did not
				// match.
				RecorderLog.LogError("(GetHardwareNetworkSettingsCommand) Hardware would not return network settings. The reason is unknown. Id: {0}; Error: {1}", hardware.Id, ex.Message);
				LogManager.AddLogEntry(VideoOS.Common.Integration.LogEntryId.NetworkSettingsManagementErrorUnknown, hardware.Name);
				VideoOS.Common.Integration.Logging.AuditAndSystemLoggerExtensions.SystemLog(_recorderEnvironment.AuditAndSystemLogger,
					LogLevel.Error,
					VideoOS.Common.Integration.LogEntryId.NetworkSettingsManagementErrorUnknown,
					_recorderEnvironment.RecorderInfo.RecorderId,
					_recorderEnvironment.RecorderInfo.DisplayName,
					SourceType.Recorder,
					() => LogDefinitions.NetworkSettingsManagementErrorUnknown,
					hardware.Name);
				return new ErrorResponse(ErrorResponse.ERROR_UNKNOWN, "The hardware returned a generic error");
			}
		}
		
		/// <summary>
		/// Pairs every address with its interface so both can be checked. An address is kept only
		/// when its interface is enabled, its colon-free MAC equals the hardware's actual MAC
		/// ignoring case, and its parsed IP equals the IP in the hardware URI. For example, MAC
		/// "AA:bb" on the hardware matches "aa:BB" on an interface.
		/// </summary>
		private InterfaceAddress ChooseMatchingNetworkInterfaceAddress(IEnumerable<NetworkInterface> networkInterfaces, IHardware owningHardware)
		{
			IPAddress hardwareIP;
			// Hardware configured by host name rather than literal IP fails here, so it never gets
			// a candidate and ends up with the retryable no-interface error.
			if (!IPAddress.TryParse(owningHardware.Uri.Host, out hardwareIP))
			{
				RecorderLog.LogError("(GetHardwareNetworkSettingsCommand) Can not find a candidate network interface for hardware {0}, as no hardware IP can be found. Configured URI '{1}' doesn't seem to be an IP.", owningHardware.Id, owningHardware.Uri);
				return null;
			}

			// If the retrieved MAC is null, StripColons gives an empty string. That matches only
			// interfaces whose MAC is empty or made only of colons.
			var hardwareMac = StripColons(owningHardware.RetrieveActualMacAddress());

			if (networkInterfaces == null) throw new ArgumentNullException(nameof(networkInterfaces));
			if (owningHardware == null) throw new ArgumentNullException(nameof(owningHardware));
			// An empty interface list, or one with every interface disabled, throws here.
			// GetNetworkSettings does not catch it, so it becomes ERROR_OTHER in Execute, which is
			// not retried.
			if (!networkInterfaces.Any(i => i.Enabled)) throw new ArgumentException("At least one enabled interface is needed.", nameof(networkInterfaces));

			// Flattens to (address, interface) pairs so the MAC filter below can see each
			// address's owning interface.
			var enabledNetworkInterfaceAddresses = networkInterfaces.Where(i => i.Enabled)
				.SelectMany(ni => ni.Addresses, (ni, address) => (address, ni));

			// The query is deferred: Any and FirstOrDefault each enumerate it. Matches come out in
			// XML document order.
			var validAddresses = (enabledNetworkInterfaceAddresses
				.Where(addr => string.Equals(StripColons(addr.ni.MAC), hardwareMac, StringComparison.OrdinalIgnoreCase))
				.Where(addr => hardwareIP.Equals(TryParseIP(addr.address.IP)))
				.Select(addressInterfaceTuple => addressInterfaceTuple.address)
			);

			if (!validAddresses.Any())
			{
				RecorderLog.LogError(
					"(GetHardwareNetworkSettingsCommand) Can not find a candidate network interface for hardware {0}, none of the hardware interface addresses match the hardware IP '{1}', or none of the hardware interfaces match the hardware MAC '{2}'.",
					owningHardware.Id, hardwareIP, hardwareMac);
				return null;
			}

			// When several addresses match, the first in document order wins.
			var chosenAddress = validAddresses.FirstOrDefault();
			return chosenAddress;
		}
		/// <summary>
		/// Thrown by the parsers when required attributes are missing or malformed.
		/// GetNetworkSettings does not catch it, so Execute reports it as ERROR_OTHER.
		/// </summary>
		[Serializable]
		public class InvalidInterfaceXmlFormatException : Exception
		{
			public InvalidInterfaceXmlFormatException()
			{
			}

			public InvalidInterfaceXmlFormatException(string message) : base(message)
			{
			}

			public InvalidInterfaceXmlFormatException(
				string message,
				Exception innerException) : base(message, innerException)
			{
			}

			protected InvalidInterfaceXmlFormatException(
				System.Runtime.Serialization.SerializationInfo info,
				System.Runtime.Serialization.StreamingContext context) : base(info, context)
			{
			}
		}

		/// <summary>
		/// Parsed from the Type attribute but not used when choosing an address.
		/// </summary>
		internal enum AddressType
		{
			IPv4,
			IPv6,
			Unknown,
		}

		internal sealed class InterfaceAddress
		{
			public AddressType Type { get; set; }
			public string IP { get; set; }
			public string Mask { get; set; }
			public string Gateway { get; set; }

			/// <summary>
			/// All four attributes must be present. An empty value counts as present and passes, so
			/// only a missing attribute throws.
			/// </summary>
			public static InterfaceAddress CreateFromXmlElement(XmlElement addressElement)
			{
				if (addressElement == null) throw new ArgumentNullException(nameof(addressElement));
				if (!string.Equals(addressElement.LocalName, "Address", StringComparison.Ordinal)) throw new ArgumentException(@"Address element required.");

				var typeString = addressElement.Attributes["Type"]?.Value;
				var ip = addressElement.Attributes["IP"]?.Value;
				var mask = addressElement.Attributes["Mask"]?.Value;
				var gateway = addressElement.Attributes["Gateway"]?.Value;

				if (typeString == null || ip == null || mask == null || gateway == null)
				{
					throw new InvalidInterfaceXmlFormatException();
				}

				var type = ConvertToAddressType(typeString);
				
				var address = new InterfaceAddress()
				{
					Type = type,
					IP = ip,
					Mask = mask,
					Gateway = gateway
				};

				return address;
			}

			private static AddressType ConvertToAddressType(string typeString)
			{
				// Matching is case-sensitive, so "ipv4" becomes Unknown rather than failing.
				if (string.Equals(typeString, "IPv4", StringComparison.Ordinal)) return AddressType.IPv4;
				if (string.Equals(typeString, "IPv6", StringComparison.Ordinal)) return AddressType.IPv6;
				return AddressType.Unknown;
			}
		}

		internal sealed class NetworkInterface
		{
			public IEnumerable<InterfaceAddress> Addresses { get; set; }
			public string Name { get; set; }
			public string MAC { get; set; }
			public bool Enabled { get; set; }

			/// <summary>
			/// Needs Name and MAC attributes, an Enabled value that bool.TryParse accepts ("true"
			/// or "False" in any case), and at least one Address element. A missing Enabled
			/// attribute gives null, which TryParse rejects.
			/// </summary>
			public static NetworkInterface CreateFromXmlElement(XmlElement interfaceElement)
			{
				if (interfaceElement == null) throw new ArgumentNullException(nameof(interfaceElement));
				if (!string.Equals(interfaceElement.LocalName, "Interface", StringComparison.Ordinal)) throw new ArgumentException(@"Interface element required.");

				var name = interfaceElement.Attributes["Name"]?.Value;
				var mac = interfaceElement.Attributes["MAC"]?.Value;
				var enabled = interfaceElement.Attributes["Enabled"]?.Value;
				// GetElementsByTagName searches all descendants, not just direct children, so
				// Address elements at any depth are collected.
				var addressElements = interfaceElement.GetElementsByTagName("Address");

				if (name == null || 
					mac == null ||
					!bool.TryParse(enabled, out var isEnabled) ||
					addressElements.Count < 1)
				{
					throw new InvalidInterfaceXmlFormatException();
				}

				var addresses = new List<InterfaceAddress>();
				foreach (XmlElement addressElement in addressElements)
				{
					addresses.Add(InterfaceAddress.CreateFromXmlElement(addressElement));
				}

				var networkInterface = new NetworkInterface()
				{
					Name = name,
					MAC = mac,
					Enabled = isEnabled,
					Addresses = addresses,
				};

				return networkInterface;
			}
		}

		internal sealed class InterfaceList : IEnumerable<NetworkInterface>
		{
			public IEnumerable<NetworkInterface> Interfaces { get; set; }

			/// <summary>
			/// LoadXml throws XmlException on malformed text. The absolute XPath needs a root named
			/// InterfaceList with Interface children and no default namespace. Any other root
			/// yields an empty list, which the address chooser then rejects with an
			/// ArgumentException.
			/// </summary>
			public static InterfaceList CreateFromXml(string interfacesResponse)
			{
				var networkInterfaces = new List<NetworkInterface>();

				var document = new XmlDocument();
				document.LoadXml(interfacesResponse);
				var nodeList = document.SelectNodes("/InterfaceList/Interface");

				foreach (XmlElement element in nodeList)
				{
					networkInterfaces.Add(NetworkInterface.CreateFromXmlElement(element));
				}

				var list = new InterfaceList()
				{
					Interfaces = networkInterfaces
				};

				return list;
			}

			/// <summary>
			/// Enumerates the list CreateFromXml stored, so an InterfaceList can be passed straight
			/// to the address chooser.
			/// </summary>
			public IEnumerator<NetworkInterface> GetEnumerator()
			{
				return Interfaces.GetEnumerator();
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return Interfaces.GetEnumerator();
			}
		}

		/// <summary>
		/// "aa:bb:cc" becomes "aabbcc", and null becomes an empty string. Other separators such as
		/// dashes are kept, so "aa-bb" does not match "aa:bb".
		/// </summary>
		private static string StripColons(string mac)
		{
			return mac?.Replace(":", "") ?? string.Empty;
		}

		/// <summary>
		/// Returns null for text that does not parse. hardwareIP.Equals(null) is false, so such
		/// addresses are filtered out rather than throwing.
		/// </summary>
		private static IPAddress TryParseIP(string ipString)
		{
			if (IPAddress.TryParse(ipString, out var ip))
			{
				return ip;
			}

			return null;
		}
	}
}
