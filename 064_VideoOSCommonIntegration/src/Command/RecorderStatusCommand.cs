namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Command message for getting the current recording server status.
	/// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
	public class RecorderStatusCommand : CommonCommandBase
	{
		/// <summary>
		/// Orders a visitor to execute special functionality for a concrete message.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            // A null visitor throws. The command has no data, and its type alone asks for the
            // recorder status.
            if (visitor == null)
                throw new System.ArgumentNullException(nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Orders a visitor to execute special functionality for a concrete message.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async System.Threading.Tasks.Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // Inside the async method a null visitor faults the returned task.
            if (visitor == null)
                throw new System.ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }
    }
}
