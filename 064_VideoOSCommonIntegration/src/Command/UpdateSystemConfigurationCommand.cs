using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Command to be used for updating the components configurations.
	/// </summary>
	[Serializable]
	[DataContract]
    public class UpdateSystemConfigurationCommand : CommonCommandBase, ICommandWithSource
    {
	    #region Fields, properties

	    /// <summary>
		/// SystemConfigurationDto object containing updated systemConfigurations.
		/// </summary>
		[DataMember]
		public VideoOS.Common.Integration.Communication.SystemConfigurationDto SystemConfigurationDto { get; set; }

		/// <summary>
		/// This is readable only through ICommandWithSource and returns a fixed Guid shared by all
		/// system configuration updates. It differs from the security command's id, so the two
		/// sources can be told apart.
		/// </summary>
		Guid ICommandWithSource.SourceId
        {
            [DebuggerStepThrough]
            get => new Guid("A6C7242A-AB2B-4FC7-8F78-D465FFD7BFC5");
        }

		#endregion Fields, properties

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateSystemConfigurationCommand"/> class.
		/// </summary>
		/// <param name="systemConfigurationDto">The systemconfigurations.</param>
		public UpdateSystemConfigurationCommand(Communication.SystemConfigurationDto systemConfigurationDto)
        {
            // The dto is stored as given and may be null. It is a DataMember, so it is part of the
            // data contract.
            SystemConfigurationDto = systemConfigurationDto;
        }

		#endregion Constructor

		#region Methods

		/// <summary>
		/// Invokes the <see cref="ICommandVisitor.Visit(UpdateSystemConfigurationCommand)" /> method.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public override void Accept(ICommandVisitor visitor)
        {
            // A null visitor fails with ArgumentNullException before dispatch.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            // The static type of this selects the UpdateSystemConfigurationCommand overload of
            // Visit.
            visitor.Visit(this);
        }

        /// <summary>
        /// Invokes the <see cref="ICommonCommandVisitorAsync.Visit(UpdateSystemConfigurationCommand)" /> method.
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
