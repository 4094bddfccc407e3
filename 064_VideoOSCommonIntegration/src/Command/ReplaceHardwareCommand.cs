using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Command data structure to replace a hardware item in the VMS.
	/// </summary>
    [Serializable]
    [DataContract]
    public class ReplaceHardwareCommand : CommonCommandBase
    {
	    #region Fields, properties

	    /// <summary>
        /// Guid of the hardware Recorder that belongs to this Hardware (only named Recorder for backward compatibility)!!.
        /// </summary>
        [DataMember]
        public Guid RecorderId { get; private set; }

        /// <summary>
        /// Name of the Recorder that belongs to this Hardware
        /// </summary>
        [DataMember]
        public string RecorderName { get; private set; }

        /// <summary>
        /// The URI
        /// </summary>
        [DataMember]
        public Uri Uri { get; private set; }

        /// <summary>
        /// The user name for authentication with the device
        /// </summary>
        [DataMember]
        public string UserName { get; private set; }

        /// <summary>
        /// The password for authentication with the device
        /// </summary>
        [DataMember]
        public string Password { get; set; }

        /// <summary>
        /// The drivers number. I.e. 144 for a driver responding to all IP that start with 192.168*
        /// </summary>
        [DataMember]
        public int DriverNumber { get; private set; }

        /// <summary>
        /// The driver productId (hardware driver must be installed before this activity.
        /// </summary>
        [DataMember]
        public string ProductId { get; private set; }

        /// <summary>
        /// The new replaced hardware name.
        /// </summary>
        [DataMember]
        public string NewHardwareName { get; private set; }

        /// <summary>
        /// The new replaced hardware name transformed into text that only contains a-z A-Z and _.
        /// </summary>
        [DataMember]
        public string NewAuditHardwareName { get; private set; }

        /// <summary>
        /// Hardware definition xml from the hardware driver
        /// </summary>
        [DataMember]
        public string NewDefinitionXml { get; private set; }

        /// <summary>
        /// Hardware settings xml from the hardware driver
        /// </summary>
        [DataMember]
        public string NewSettingsXml { get; private set; }

        /// <summary>
        /// Hardware events setting xml from the hardware driver
        /// </summary>
        [DataMember]
        public string NewEventSettingsXml { get; private set; }

        /// <summary>
        /// Hardware driver for the new hardware.
        /// </summary>
        [DataMember]
        public Guid NewHardwareDriverID { get; private set; }

        /// <summary>
        /// Id of hardware that will be replaced with the new hardware parameters used in this command.
        /// </summary>
        [DataMember]
        public Guid OldHardwareID { get; private set; }

        /// <summary>
        /// Inherited devices to keep unchanged on the existing hardware.
        /// </summary>
        [DataMember]
        public RHInheritedDevice[] InheritedDevices { get; private set; }

        /// <summary>
        /// Inherited devices to remove from the existing hardware.
        /// </summary>
        [DataMember]
        public Guid[] RemovedDevices { get; private set; }

        /// <summary>
        /// A replacement that keeps the hardware's name and event settings (the server's own replace
        /// and update tasks).
        /// </summary>
        public ReplaceHardwareCommand(Guid recorderId, string recorderName, Uri uri, string userName, string password, int driverNumber, string productId,
                                        string newAuditHardwareName, string newDefinitionXml, string newSettingsXml, Guid newHardwareDriverID, Guid oldHardwareID,
                                        RHInheritedDevice[] inheritedDevices, Guid[] removedDevices, Guid[] removedEvents)
            : this(recorderId, recorderName, uri, userName, password, driverNumber, productId, null, newAuditHardwareName, newDefinitionXml, newSettingsXml, null,
                   newHardwareDriverID, oldHardwareID, inheritedDevices, removedDevices, removedEvents)
        {
        }

        /// <summary>
        /// Events to delete on the existing hardware.
        /// </summary>
        [DataMember]
        public Guid[] RemovedEvents { get; private set; }

		#endregion Fields, properties

		#region Constructor

		/// <summary>
        /// Initializes an instance of <see cref="ReplaceHardwareCommand" />.
        /// </summary>
        /// <param name="recorderId"><see cref="RecorderId" /></param>
        /// <param name="recorderName"><see cref="RecorderName" /></param>
        /// <param name="uri"><see cref="Uri" /></param>
        /// <param name="userName"><see cref="UserName" /></param>
        /// <param name="password"><see cref="Password" /></param>
        /// <param name="driverNumber"><see cref="DriverNumber" /></param>
        /// <param name="productId"><see cref="ProductId" /></param>
        /// <param name="newHardwareName"><see cref="NewHardwareName" /></param>
        /// <param name="newAuditHardwareName"><see cref="NewAuditHardwareName" /></param>
        /// <param name="newDefinitionXml"><see cref="NewDefinitionXml" /></param>
        /// <param name="newSettingsXml"><see cref="NewSettingsXml" /></param>
        /// <param name="newEventSettingsXml"><see cref="NewEventSettingsXml" /></param>
        /// <param name="newHardwareDriverID"><see cref="NewHardwareDriverID" /></param>
        /// <param name="oldHardwareID"><see cref="OldHardwareID" /></param>
        /// <param name="inheritedDevices"><see cref="InheritedDevices" /></param>
        /// <param name="removedDevices"><see cref="RemovedDevices" /></param>
        /// <param name="removedEvents"><see cref="RemovedEvents" /></param>
        public ReplaceHardwareCommand(Guid recorderId,
                                        string recorderName,
                                        Uri uri,
                                        string userName,
                                        string password,
                                        int driverNumber,
                                        string productId,
                                        string newHardwareName,
                                        string newAuditHardwareName,
                                        string newDefinitionXml,
                                        string newSettingsXml,
                                        string newEventSettingsXml,
                                        Guid newHardwareDriverID,
                                        Guid oldHardwareID,
                                        RHInheritedDevice[] inheritedDevices,
                                        Guid[] removedDevices,
			                            Guid[] removedEvents)
        {
            // Every argument is stored as given, with no null or range checks; a null array or
            // string stays null on the object, unlike ReplaceHardwareResponse, which turns null
            // arrays into empty ones.
            this.RecorderId = recorderId;
            this.RecorderName = recorderName;
            this.Uri = uri;
            this.UserName = userName;
            // Password is the only property with a public setter, so it can be changed or cleared
            // after construction while the other values stay fixed.
            this.Password = password;
            this.DriverNumber = driverNumber;
            this.ProductId = productId;
            this.NewHardwareName = newHardwareName;
            this.NewAuditHardwareName = newAuditHardwareName;
            this.NewDefinitionXml = newDefinitionXml;
            this.NewSettingsXml = newSettingsXml;
            this.NewEventSettingsXml = newEventSettingsXml;
            // NewHardwareDriverID and OldHardwareID are kept apart, so the replaced hardware is
            // found by OldHardwareID while the new driver is named separately.
            this.NewHardwareDriverID = newHardwareDriverID;
            this.OldHardwareID = oldHardwareID;
            // InheritedDevices, RemovedDevices and RemovedEvents are separate lists; nothing here
            // keeps a device id out of more than one of them, so consumers must decide how an
            // overlap is treated.
            this.InheritedDevices = inheritedDevices;
            this.RemovedDevices = removedDevices;
            this.RemovedEvents = removedEvents;
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Invokes the <see cref="ICommandVisitor.Visit(ReplaceHardwareCommand)" /> method.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            // The null check comes before dispatch, so a missing visitor fails with
            // ArgumentNullException and not a NullReferenceException inside Visit.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            } // if

            // Because this is typed as ReplaceHardwareCommand, overload resolution picks the
            // ReplaceHardwareCommand overload of Visit at compile time; this is the double
            // dispatch the visitor relies on.
            visitor.Visit(this);
        } // void Accept(ICommandVisitor)

        /// <summary>
        /// Invokes the <see cref="ICommonCommandVisitorAsync.Visit(ReplaceHardwareCommand)" /> method.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public async override Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // This check runs inside the async method, so a null visitor surfaces as a faulted
            // Task when awaited, not as a throw at the call site.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            } // if

            // Awaiting the visitor's Task means exceptions from Visit reach the caller through
            // this Task.
            await visitor.Visit(this);
        } // Task AcceptAsync(ICommonCommandVisitorAsync)

        #endregion Methods
    }
}
