namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Byte data held in a managed array, the counterpart to IUnmanagedByteData.
    /// </summary>
    public interface IManagedByteData : IByteData
    {
        /// <summary>
        /// Returns the contained data as a byte array.
        /// </summary>
        byte[] Data { get; }
    }

    /// <summary>
    /// A byte data object that is backed by an unmanaged memory block.
    /// </summary>
    public interface IUnmanagedByteData : IByteData
    {
        /// <summary>
        /// Returns the contained data.
        /// </summary>
        IUnmanagedData Data { get; }
    }
}
