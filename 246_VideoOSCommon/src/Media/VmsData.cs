using System;

namespace VideoOS.Common.Media
{
    #region Data with unknown information about memory handling

    /// <summary>
    /// This interface is an abstraction on raw binary data and it also encapsulates timestamps.
    /// It is used for video, audio, frame data and other binary data.
    /// </summary>
    public interface IDbRecord
    {
        /// <summary>
        /// Returns the unmanaged data of the record.
        /// </summary>
        IUnmanagedData GetUnmanagedData();

        /// <summary>
        /// Timestamp for beginning of frame (up to two seconds difference between this and end depending on frame rate).
        /// </summary>
        /// <remarks>GXP writes both an end and begin because some cameras send timestamps per block.</remarks>
        /// <value>UTC</value>
        DateTime BeginTimestamp { get; }

        /// <summary>
        /// Timestamp for end of frame (up to two seconds difference between this and begin depending on frame rate).
        /// </summary>
        /// <remarks>GXP writes both end and begin because some cameras send timestamps per block.</remarks>
        /// <value>UTC</value>
        DateTime EndTimestamp { get; }
    }

    /// <summary>
    /// Interface for accessing .net allocated rom (read only memory).
    /// </summary>
    public interface IUnmanagedData
    {
        /// <summary>
        /// Important, use "GC.KeepAlive()" before calling Dispose. This will ensure, that .net garbage collector will not "free data" too soon.
        /// </summary>
        IntPtr DataPtr { get; }

        /// <summary>
        /// Length of data element in bytes.
        /// </summary>
        int Length { get; }

        /// <summary>
        /// If true, returned unmanaged buffers will be destroyed upon Dispose calls.
        /// If false, Dispose calls will be ignored. Memory pooling on top of this is only durable if this is false.
        /// </summary>
        bool OwnsData { get; set; }
    }

    #endregion

    #region Managed data, that can change, byte arrays

    /// <summary>
    /// This interface defines the base signature for ByteData.
    /// </summary>
    public interface IByteData
    {
        /// <summary>
        /// Returns the number of valid bytes.
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Copies the data in the IByteData object into this object.
        /// </summary>
        void Copy(IByteData data);

        /// <summary>
        /// Clones and returns a new IByteData object
        /// </summary>
        IByteData Clone();

        /// <summary>
        /// Converts the object to an IManagedByteData object
        /// </summary>
        IManagedByteData ConvertToManagedByteData();

        /// <summary>
        /// Converts the object to an IUnmanagedByteData object
        /// </summary>
        IUnmanagedByteData ConvertToUnmanagedByteData();
    }

    /// <summary>
    /// This interface defines the signature of ManagedData.
    /// </summary>
    public interface IManagedByteData : IByteData
    {
        /// <summary>
        /// Returns the managed data.
        /// </summary>
        /// <value>Byte array</value>
        byte[] Data { get; }
    }

    /// <summary>
    /// This interface defines the signature of UnmanagedData.
    /// </summary>
    public interface IUnmanagedByteData : IByteData
    {
        /// <summary>
        /// Returns a IUnmanagedData object.
        /// </summary>
        /// <value>Returns a IUnmanagedData object.</value>
        IUnmanagedData Data { get; }
    }

    #endregion
}
