using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.Platform.Proxy.Common;

namespace VideoOS.Recorder.HardwareScanning
{
	/// <remarks>
	/// Not thread safe. The class should be called only from the main thread or main context (i.e. SOAP thread).
	/// </remarks>
	internal sealed class HardwareScanManager
	{
		/// <summary>
		/// Provides singleton instance of <see cref="HardwareScanManager"/>.
		/// </summary>
		public static HardwareScanManager Instance { get; private set; }

		/// <summary>
		/// This logger is shared by all hardware discovery classes in the process.
		/// </summary>
		public static ILogger Logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("HardwareDiscovery");
		
		/// <summary>
		/// Initializes singleton instance of <see cref="HardwareScanManager"/>.
		/// </summary>
		static HardwareScanManager()
		{
			// The static constructor creates the singleton once, on first use of the type.
			Instance = new HardwareScanManager();
		}

		/// <summary>
		/// Returns a HardwareScanSession object, or <value>null</value>.
		/// </summary>
		/// <remarks>
		/// This method is thread safe only if called from the main context (i.e. SOAP thread).
		/// </remarks>
		public HardwareScanSession CurrentSession { get; private set; }

		/// <summary>
		/// Allows <see cref="HardwareScanAdmin"/> to decide if a new session is necessary.
		/// </summary>
		public bool IsSessionRegistered { [System.Diagnostics.DebuggerStepThrough] get => CurrentSession != null; }

		/// <summary>
		/// Default constructor for <see cref="HardwareScanManager"/>
		/// </summary>
		public HardwareScanManager()
		{
		}

		/// <summary>
		/// Registers a session if one is not already registered.
		/// </summary>
		/// <returns>True if the session was registered, false if a session was already registered.</returns>
		public bool RegisterSession(HardwareScanSession session)
		{
			// Only one session can be registered at a time. A second registration is refused, and
			// the existing session is not replaced.
			if (CurrentSession != null)
			{
				return false;
			}

			Logger.LogInformation("RegisterSession(). Session id: {0}", session.Id);
			CurrentSession = session;
			return true;
		}

		/// <summary>
		/// Unregisters a session.
		/// </summary>
		/// <returns>True if a session was unregistered, false otherwise.</returns>
		public bool UnregisterSession()
		{
			if (CurrentSession == null)
			{
				return false;
			}

			Logger.LogInformation("UnregisterSession(). Session id: {0}", CurrentSession.Id);
			// This only clears the reference; the session itself is not stopped or disposed here.
			CurrentSession = null;
			return true;
		}

	}
}
