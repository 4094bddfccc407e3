/*
 * Describes one map plugin icon: a Guid identifier plus its data as a byte array.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.EventServer.DRARIVEL.Plugin.Interfaces
{

    public interface IMapPluginIcon
    {
        Guid IconId { get; }
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        byte[] Data { get; }	
    }
}
