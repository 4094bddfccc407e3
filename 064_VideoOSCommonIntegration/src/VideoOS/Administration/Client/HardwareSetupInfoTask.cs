using System;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.DeviceDiscovery;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// The HardwareSetupInfo communication task state.
    /// </summary>
    public enum HardwareSetupInfoTaskState
    {
        /// <summary>
        /// Task is pending
        /// </summary>
        Pending,
        /// <summary>
        /// Task is running
        /// </summary>
        Running,
        /// <summary>
        /// Task completed with success
        /// </summary>
        Succeeded,
        /// <summary>
        /// Task completed with error,server not answered in alloted time
        /// </summary>
        TimedOut,
        /// <summary>
        /// Task completed with error
        /// </summary>
        Failed,
        /// <summary>
        /// Task is canceled
        /// </summary>
        Canceled,
    }
    
    /// <summary>
    /// The HardwareSetupInfo communication task.
    /// </summary>
    public class HardwareSetupInfoTask
    {
        /// <summary>
        /// Initializes a new instance of the Task class
        /// </summary>
        /// <param name="recorderId">The id of recorder for which this task was created</param>        
        /// <param name="address">The ip address</param>
        /// <param name="port">The HardwareSetupInfo service port</param>
        /// <param name="userName">The HardwareSetupInfo user name</param>
        /// <param name="password">The HardwareSetupInfo password</param>
        /// <param name="customDriverData">Custom data supplied to driver in options string</param>
        /// <param name="driverNumber">Driver number (used for COM hardware)</param>
        /// <param name="macAddress">MAC Address</param>
        /// <param name="hostedHardware">hardware info of already hosted hardware, if any</param>
        public HardwareSetupInfoTask(Guid recorderId, string address, int port, string userName, string password, string customDriverData, int driverNumber, string macAddress, HardwareInfo hostedHardware)
        {            
            // Each task gets a fresh Id, so two tasks for the same address and login are still
            // told apart.
            Id = Guid.NewGuid();
            RecorderId = recorderId;
            Address = address;
            Port = port;
            UserName = userName;
            Password = password;
            CustomDriverData = customDriverData;
            DriverNumber = driverNumber;
            MacAddress = macAddress;
            HostedHardware = hostedHardware;

            // Every task starts Pending with an empty error message and no response; the setters
            // are public, so callers move it through the other states.
            State = HardwareSetupInfoTaskState.Pending;
            ErrorMessage = string.Empty;
            SetupInfoResponse = null;

			// The constructor's login becomes the single entry of a list, and the list is writable
			// through its interface, so callers can add more credentials while UserName and
			// Password keep the first pair.
			Credentials = new System.Collections.Generic.List<Credential>
			{
				new Credential
				{
					UserName = userName,
					Password = password
				}
			};
		}
		
		/// <summary>
		/// Credentials
		/// </summary>
		public System.Collections.Generic.IList<Credential> Credentials { get; private set; }
		
        /// <summary>
        /// Gets or sets the task Id
        /// </summary>
        public Guid Id { get; private set; }
        
        /// <summary>
        /// Gets or sets the id of Recorder for which this task was created
        /// </summary>
        public Guid RecorderId { get; private set; }


        /// <summary>
        /// Gets or sets the IP address
        /// </summary>
        public string Address { get; private set; }


        /// <summary>
        /// Gets or sets the HardwareSetupInfo service port
        /// </summary>
        public int Port { get; private set; }


        /// <summary>
        /// Gets or sets the HardwareSetupInfo service user name
        /// </summary>
        public string UserName { get; private set; }


        /// <summary>
        /// Gets or sets the HardwareSetupInfo password
        /// </summary>
        public string Password { get; private set; }

        /// <summary>
        /// Gets or sets the custom driver data, which will be passed to drivers as part of options string
        /// </summary>
        public string CustomDriverData { get; private set; }

        /// <summary>
        /// Gets or sets the driver number (only used for COM hardware)
        /// </summary>
        public int DriverNumber { get; private set; }

        /// <summary>
        /// Gets or sets the MAC address
        /// </summary>
        public string MacAddress { get; private set; }

        /// <summary>
        /// Gets or sets the hardware info of already hosted hardware, if any.
        /// </summary>
        public HardwareInfo HostedHardware { get; private set; }

        /// <summary>
        /// Gets or sets the task state.
        /// </summary>
        public HardwareSetupInfoTaskState State { get; set; }

        /// <summary>
        /// Gets or sets the task error message.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the task result computed at last HardwareSetupInfo request
        /// </summary>
        public HardwareSetupInformationResponse SetupInfoResponse { get; set; }

        /// <summary>
        /// Make a http Uri from Address and Port
        /// </summary>
        /// <returns>The Uri for server at Address:Port</returns>
        public Uri BuildUri()
        {
            return new UriBuilder("http", Address, Port).Uri;
        }
    }
}
