using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// This command will initiate device firmware upgrade.
	/// </summary>
	[Serializable]
	[DataContract]
	public class FirmwareUpgradeCommand: CommonCommandBase, ICommandWithSource
	{
		/// <summary>
		/// Gets the hardware id.
		/// </summary>
		[DataMember]
		public Guid HardwareId { get; private set; }

		/// <summary>
		/// Gets the file id.
		/// </summary>
		[DataMember]
		public string FileId { get; private set; }

		/// <summary>
		/// Gets the source id.
		/// </summary>
		/// <value>The source id.</value>
		public Guid SourceId => HardwareId;

		/// <summary>
		/// Initializes a new instance of the <see cref="FirmwareUpgradeCommand" /> class.
		/// </summary>
		/// <param name="hardwareId">The hardware id.</param>
		/// <param name="fileId">The file id.</param>
		public FirmwareUpgradeCommand(Guid hardwareId, string fileId)
		{
			// SourceId reads HardwareId, so the command's source is the hardware being upgraded.
			// It has no DataMember of its own and is rebuilt from HardwareId after
			// deserialization.
			HardwareId = hardwareId;
			// FileId is stored as given, with no check for null or empty.
			FileId = fileId;
		}

		/// <inheritdoc />
		public override void Accept(ICommandVisitor visitor)
		{
			if (visitor == null)
				throw new ArgumentNullException(nameof(visitor));

			visitor.Visit(this);
		}

		/// <inheritdoc />
		public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
		{
			if (visitor == null)
				throw new ArgumentNullException(nameof(visitor));

			await visitor.Visit(this);
		}
	}
}
