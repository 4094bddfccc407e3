/*
 * Plain data holder for an engine's name, id, numeric server type, start and configuration update
 * times, and master-slave flag.
 */
using System;

namespace VideoOS.Event.Server.Communication.Data
{
    public class EngineInfo
    {
        public string Name { get; set; }
        public Guid ID { get; set; }
        public int ServerType { get; set; }
        public DateTime ServerStartTime { get; set; }
        public DateTime ConfigurationUpdatedTime { get; set; }
        public bool MasterSlaveAllowed { get; set; }
    }
}
