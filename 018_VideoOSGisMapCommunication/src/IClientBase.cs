using System;

namespace VideoOS.GisMapCommunication
{
    /// <summary>
    /// A GIS service client that a client manager caches per server and disposes when it closes.
    /// </summary>
    public interface IClientBase : IDisposable
    {
    }
}
