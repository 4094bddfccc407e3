namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// This interface represents byte data. Its main purpose is to allow
    /// implementers of the interface to incorporate efficiency enhancing ways of transferring 
    /// large chunks of byte data (such as video images). The original implementation of this
    /// interface uses UnmanagedMemory which is effective for other .Net Remoting implementations,
    /// such as the one that is used to transfer image between the Recoder Services and
    /// the SDK Video driver wrapper class.
    /// </summary>
    public interface IByteData
    {
        /// <summary>
        /// Returns the length of this instance.
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Copies data from this instance to another instance
        /// </summary>
        /// <param name="data">Data to copy from</param>
        void Copy(IByteData data);

        /// <summary>
        /// Returns a clone of the current instance.
        /// </summary>
        IByteData Clone();

        /// <summary>
        /// Converts the current instance into an <see cref="IManagedByteData"/> object
        /// </summary>
        /// <returns>An <see cref="IManagedByteData"/> object</returns>
        IManagedByteData ConvertToManagedByteData();

        /// <summary>
        /// Converts the current instance into an <see cref="IUnmanagedByteData"/> object
        /// </summary>
        /// <returns>An <see cref="IUnmanagedByteData"/> object</returns>
        IUnmanagedByteData ConvertToUnmanagedByteData();
    }
}
