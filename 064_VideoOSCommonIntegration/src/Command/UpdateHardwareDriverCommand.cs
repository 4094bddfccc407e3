using System;
using System.Threading.Tasks;
using System.Diagnostics;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Command to update hardware driver in system.
	/// </summary>
    [Serializable]
    public sealed class UpdateHardwareDriverCommand : CommonCommandBase
    {
	    #region Fields, properties

	    /// <summary>
	    /// With no DataContract on the class, binary serialization writes this backing field.
	    /// </summary>
	    private SystemConfigurationDto systemConfigurationDto;

		/// <summary>
		/// Systemconfigurationdto that needs tobe updated.
		/// </summary>
        /// <value>The system configuration dto.</value>
		public SystemConfigurationDto SystemConfigurationDto
		{
            [DebuggerStepThrough]
            get => systemConfigurationDto;
            [DebuggerStepThrough]
            set => systemConfigurationDto = value;
        }

		#endregion Fields, properties

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateHardwareDriverCommand"/> class.
		/// </summary>
		/// <param name="systemConfigurationDto">The systemConfigurationDto.</param>
		public UpdateHardwareDriverCommand(SystemConfigurationDto systemConfigurationDto)
        {
            // The dto is stored as given, without a null check.
            this.systemConfigurationDto = systemConfigurationDto;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Invokes the <see cref="ICommandVisitor.Visit(UpdateHardwareDriverCommand)" /> method.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            // A null visitor fails with ArgumentNullException before dispatch.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            // The static type of this selects the UpdateHardwareDriverCommand overload of Visit.
            visitor.Visit(this);
        }

        /// <summary>
        /// Invokes the <see cref="ICommonCommandVisitorAsync.Visit(UpdateHardwareDriverCommand)" /> method.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public async override Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // In the async method a null visitor faults the returned Task.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            // The visitor's Task is awaited so its failures reach the caller.
            await visitor.Visit(this);
        }

        #endregion Methods
    }
}
