using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Asks whether an external recorder with the given hardware ID and address is registered. The
    /// values are fixed at construction and not validated, so null or empty values are passed on as
    /// given.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CheckExternalRecorderRegistrationCommand : CommonCommandBase
    {
        /// <summary>
        /// Get the hardware ID for the external recorder to check for.
        /// </summary>
        [DataMember]
        public Guid HardwareId { get; private set; }

        /// <summary>
        /// Get the Address string for the external recorder to check for.
        /// </summary>
        [DataMember]
        public string Address { get; private set; }

        public CheckExternalRecorderRegistrationCommand(Guid hardwareId, string address)
        {
            HardwareId = hardwareId;
            Address = address;
        }

        /// <summary>
        /// Throws ArgumentNullException for a null visitor before dispatching.
        /// </summary>
        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }

            visitor.Visit(this);
        }

        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
	        if (visitor == null)
	        {
		        throw new ArgumentNullException(nameof(visitor));
	        }

	        await visitor.Visit(this);
        }
    }
}
