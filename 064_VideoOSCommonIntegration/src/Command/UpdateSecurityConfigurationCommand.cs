using System;
using System.Threading.Tasks;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Command to be used for updating trustee configuration.
	/// </summary>
	[Serializable]
    public class UpdateSecurityConfigurationCommand : CommonCommandBase, ICommandWithSource
    {
	    #region Fields, properties

	    /// <summary>
	    /// This class has no DataContract, so binary serialization under [Serializable] writes this
	    /// backing field.
	    /// </summary>
	    private VideoOS.Common.Integration.Communication.SecurityConfigurationDto securityConfigurationDto;
		/// <summary>
		/// SecurityConfigurationDto object containing updated trustees.
		/// </summary>
        /// <value>The security configuration dto.</value>
		public VideoOS.Common.Integration.Communication.SecurityConfigurationDto SecurityConfigurationDto
		{
            [DebuggerStepThrough]
            get => securityConfigurationDto;
            [DebuggerStepThrough]
            set => securityConfigurationDto = value;
        }

		/// <summary>
		/// This is an explicit interface implementation, so SourceId can only be read through
		/// ICommandWithSource. It returns the same constant Guid for every instance, so all
		/// security updates share one source id.
		/// </summary>
		Guid ICommandWithSource.SourceId
        {
            [DebuggerStepThrough]
            get => new Guid("C9F7ED1D-ABF4-40CB-A874-331FBB6DCE8C");
        }

		#endregion Fields, properties

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateSecurityConfigurationCommand"/> class.
		/// </summary>
		/// <param name="securityConfigurationDto">The security configuration dto.</param>
		public UpdateSecurityConfigurationCommand(VideoOS.Common.Integration.Communication.SecurityConfigurationDto securityConfigurationDto)
        {
            // The dto is stored as given, without a null check.
            this.securityConfigurationDto = securityConfigurationDto;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Invokes the <see cref="ICommandVisitor.Visit(UpdateSecurityConfigurationCommand)" /> method.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            // A null visitor fails with ArgumentNullException before dispatch.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            // The static type of this selects the UpdateSecurityConfigurationCommand overload of
            // Visit.
            visitor.Visit(this);
        }

        /// <summary>
        /// Invokes the <see cref="ICommonCommandVisitorAsync.Visit(UpdateSecurityConfigurationCommand)" /> method.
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
