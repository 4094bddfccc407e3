using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Command to set the camera to be shown on receiving side(s).
	/// </summary>
	[Serializable]
	[DataContract]
    public class SetMatrixViewCommand : CommonCommandBase
    {
	    #region Fields, properties

	    /// <summary>
        /// The matrix id.
        /// </summary>
        [DataMember]
        public Guid MatrixId { get; private set; }

        /// <summary>
        /// The device id's.
        /// </summary>
        [DataMember]
        public Guid[] DeviceIds { get; private set; }

        #endregion Fields, properties

        #region Constructor

        /// <summary>
        /// Initializes an instance of <see cref="SetMatrixViewCommand" />.
        /// </summary>
        /// <param name="matrixId">Id of MeltaLio Smart Client - Player instance.</param>
        /// <param name="deviceIds">The device id's.</param>
        public SetMatrixViewCommand(
                            Guid matrixId,
                            Guid[] deviceIds)
        {
            // Both values are stored unchecked. DeviceIds may be null or empty, and its order is
            // kept as given.
            this.MatrixId = matrixId;
            this.DeviceIds = deviceIds;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Invokes the <see cref="ICommandVisitor.Visit(SetMatrixViewCommand)" /> method.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            // A null visitor fails with ArgumentNullException before dispatch.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            } // if

            // The static type of this selects the SetMatrixViewCommand overload of Visit.
            visitor.Visit(this);
        } // void Accept(ICommandVisitor)

        /// <summary>
        /// Invokes the <see cref="ICommonCommandVisitorAsync.Visit(SetMatrixViewCommand)" /> method.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public async override Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // In the async method a null visitor faults the returned Task.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            } // if

            // The visitor's Task is awaited so its failures reach the caller.
            await visitor.Visit(this);
        } // Task AcceptAsync(ICommonCommandVisitorAsync)

        #endregion Methods
    }
}
