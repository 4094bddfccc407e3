/*
 * A startable, disposable service holding server capabilities, which can be read as a sequence and
 * extended either one at a time or in batches.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Capabilities
{
    public interface IServerCapabilities : IService, IDisposable
    {
        IEnumerable<ServerCapability> Capabilities { get; }
        
        void AddCapability(ServerCapability serverCapability);
        void AddCapabilities(IEnumerable<ServerCapability> serverCapabilities);
    }
}
