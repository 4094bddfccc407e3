using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Utilities.Validation;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Keeps track of which driver proxies map to which proxy instances, and assigns where new hardware (i.e. cameras) should go.
    /// </summary>
    internal sealed class DriverProxyInstanceManager : IDriverProxyInstanceManager
    {
        /// <summary>
        /// The maximum number of simultaneous streams on a single proxy instance
        /// </summary>
        private int MaxStreamsPerProxyInstance { get; }

        private readonly object _lock = new object();

        private ILogger Logger { get; }

        /// <summary>
        /// proxy name to proxy instance has the mapping of driver proxy name to a list of driver proxies.  Since we want to restrict how
        /// many streams a single proxy (instance) has, there will be 1 or (possibly more) driver proxies with the same proxy name, but
        /// each one will have a different proxy instance set.  There will be a (new) instance created whenever a new camera is added
        /// to the system that exceeds the maximum number of streams per proxy instance restriction.
        /// </summary>
        readonly IDictionary<string, ProxyInstanceInfo> _proxyNameToInstanceMap =
            new Dictionary<string, ProxyInstanceInfo>();

        public DriverProxyInstanceManager(ILogger logger, int maxStreamCountPerProxyInstance)
        {
            logger.NullCheck();

            // No range check is made. A limit of 0 or less makes every camera with streams get its
            // own new instance.
            MaxStreamsPerProxyInstance = maxStreamCountPerProxyInstance;
            Logger = logger;
        }

        /// <summary>
        /// Adds a hardware (camera) with the specified number of streams to the specified proxy.  The system will create additional
        /// proxy instances (copies) if the number of streams on a particular instance exceeds the limit set when the class was constructed.
        /// </summary>
        /// <param name="hardwareId">Unique identifier for the hardware being configured</param>
        /// <param name="streamCount">Number of streams the hardware (camera) has</param>
        /// <param name="proxyName">The name of the proxy (without the instance # appended)</param>
        /// <returns>The full name of the proxy that was used.</returns>
        public string AddHardwareToProxy(Guid hardwareId, int streamCount, string proxyName)
        {
            ProxyInstanceInfo instanceInfo;

            // The manager lock covers only the map lookup. Per-name bookkeeping is serialized by
            // each ProxyInstanceInfo's own lock, so different proxy names do not block each other.
            lock (_lock)
            {
                if (!_proxyNameToInstanceMap.TryGetValue(proxyName, out instanceInfo))
                {
                    instanceInfo = new ProxyInstanceInfo(this, proxyName);

                    _proxyNameToInstanceMap[proxyName] = instanceInfo;
                }
            }

            // The returned name has the form "name-instance", so the first camera on proxy "X"
            // gets "X-0".
            return instanceInfo.AddHardware(hardwareId, streamCount);
        }

        /// <summary>
        /// Removes a hardware (camera) from a proxy instance.  If this was the last camera associated with a particular proxy instance, the proxy instance is also deleted.
        /// </summary>
        /// <param name="hardwareId">The hardware being removed.</param>
        /// <param name="proxyName">The driver proxy name with the instance number appended.</param>
        public void RemoveHardwareFromProxy(Guid hardwareId, string proxyName)
        {
            ProxyInstanceInfo instanceInfo;

            lock (_lock)
            {
                // The map is keyed by the bare proxy name, as passed to AddHardwareToProxy. A name
                // with the instance number appended, as this method's documentation describes,
                // will not be found here.
                if (!_proxyNameToInstanceMap.TryGetValue(proxyName, out instanceInfo))
                {
                    Logger.LogWarning("Attempted to remove hardware from a non-registered proxy name '{ProxyName}'.", proxyName);
                    return;
                }
            }

            instanceInfo.RemoveHardware(hardwareId);
        }

        /// <summary>
        /// Local class that keeps track of all the proxy (instances) of a particular proxy name.  There will be more than one instance whenever
        /// the number of cameras exceeds the proxy instance limits, but then all cameras are always assigned to a proxy until all the
        /// hardware assigned to that proxy is removed.  Which proxy instances are "full" is not important as attempting to add a hardware
        /// to a proxy that can't even meet its stream demand is sufficient to identify which proxy instance the hardware should be added to.
        /// </summary>
        private class ProxyInstanceInfo
        {
            /// <summary>
            /// One entry per hardware id. RefCount counts how many adds still reference it, and the
            /// slots are released only when this reaches 0.
            /// </summary>
            class HardwareInfo
            {
                public int ProxyInstance;
                public int StreamCount;
                public int RefCount;
                public HardwareInfo(int proxyInstance, int streamCount)
                {
                    ProxyInstance = proxyInstance;
                    StreamCount = streamCount;
                    RefCount = 1;
                }
            }

            readonly string _proxyName;
            private readonly DriverProxyInstanceManager _manager;
            int _nextProxyInstance;
            readonly object _lock = new object();

            /// <summary>
            /// Tracks the number of streams assigned to each of the proxy instances associated with this proxy name.
            /// </summary>
            private readonly Dictionary<int, int> _proxyInstanceToStreamCountMap = new Dictionary<int, int>();

            /// <summary>
            /// Tracks which proxy instance a particular hardware is assigned to, and also track how many driver proxies are referencing that hardware and thus can't be deleted.
            /// E.g. 2 or more driver configuration items are connected to atleast one camera item on the same devices.
            /// </summary>
            private readonly Dictionary<Guid, HardwareInfo> _hardwareGuidToInfoMap = new Dictionary<Guid, HardwareInfo>();

            public ProxyInstanceInfo(DriverProxyInstanceManager manager, string proxyName)
            {
                _proxyName = proxyName;
                _manager = manager;
            }

            /// <summary>
            /// Looks for an existing proxy instance (copy of the proxy) that has space for another hardware (camera), and creates a new proxy if necessary.
            /// </summary>
            /// <param name="hardwareId"></param>
            /// <param name="streamCount"></param>
            /// <returns>The appropriate proxy instance for the stream count to use based on the proxy's limit setting.</returns>
            public string AddHardware(Guid hardwareId, int streamCount)
            {
                lock (_lock)
                {
                    var hardwareExists = false;
                    if (!_hardwareGuidToInfoMap.TryGetValue(hardwareId, out var hardwareInfo))
                    {
                        var proxyInstance = ReserveSlotsInAvailableProxyInstance(streamCount);

                        hardwareInfo = new HardwareInfo(proxyInstance, streamCount);
                        _hardwareGuidToInfoMap[hardwareId] = hardwareInfo;
                        // This flag is true only when the hardware was newly added, despite its
                        // name, and it picks which log message is written below.
                        hardwareExists = true;
                    }

                    if (hardwareExists)
                    {
                        _manager.Logger.LogInformation("Added hardware '{HardwareId}' ({HardwareInfoStreamCount} streams) to proxy instance '{ProxyName}-{ProxyInstance}'", hardwareId,
                            hardwareInfo.StreamCount, _proxyName, hardwareInfo.ProxyInstance);
                    }
                    else
                    {
                        // A repeat add of the same hardware id only raises the reference count.
                        // The hardware keeps its original instance and its streams are not
                        // reserved a second time.
                        hardwareInfo.RefCount++;
                        _manager.Logger.LogInformation("Hardware '{HardwareId}' ({HardwareInfoStreamCount} streams) already exists on proxy instance '{ProxyName}-{ProxyInsance}'", hardwareId,
                            hardwareInfo.StreamCount, _proxyName, hardwareInfo.ProxyInstance);
                    }

                    // The stream count stored when the hardware was first added is kept, and its
                    // slots stay reserved. A changed count is only logged and is not re-reserved.
                    if (hardwareInfo.StreamCount != streamCount)
                    {
                        _manager.Logger.LogWarning("Hardware '{HardwareId}' had {HardwareInfoStreamCount} streams when it was added, but now has {StreamCount} streams", hardwareId,
                            hardwareInfo.StreamCount, streamCount);
                    }

                    return string.Format(CultureInfo.InvariantCulture, "{0}-{1}", _proxyName, hardwareInfo.ProxyInstance);
                }
            }

            public void RemoveHardware(Guid hardwareId)
            {
                lock (_lock)
                {
                    if (!_hardwareGuidToInfoMap.TryGetValue(hardwareId, out var hardwareInfo))
                    {
                        _manager.Logger.LogWarning("The hardware '{HardwareId}' is not associated with proxy '{ProxyName}' and can not be removed from it.", hardwareId, _proxyName);
                        return;
                    }

                    hardwareInfo.RefCount--;
                    // Slots are freed only when the last reference goes. Each AddHardware call
                    // must be matched by one RemoveHardware call for the streams to be released.
                    if (hardwareInfo.RefCount == 0)
                    {
                        FreeSlotsInProxyInstance(hardwareInfo.ProxyInstance, hardwareInfo.StreamCount);

                        _hardwareGuidToInfoMap.Remove(hardwareId);
                        _manager.Logger.LogInformation("Removed hardware '{HardwareId}' ({HardwareInfoStreamCount} streams) from proxy instance '{ProxyName}-{HardfwareInfoProxyInstance}'", hardwareId,
                            hardwareInfo.StreamCount, _proxyName, hardwareInfo.ProxyInstance);
                    }
                }
            }

            private int ReserveSlotsInAvailableProxyInstance(int streamCount)
            {
                var proxyInstance = FindProxyInstanceWithFreeStreamSlots(streamCount);

                // At the moment we don't restrict the number of streams there can be per machine, thus there is no good way
                // to handle if the new hardware has more streams than we can support on a proxy - this is a notable shortcoming.

                if (proxyInstance == null) // no existing instance has free capacity, so create a new one.
                {
                    proxyInstance = CreateProxyInstance();
                }

                // A camera bigger than the limit still goes onto the new instance. The count then
                // goes over the limit and only a warning is logged.
                ReserveSlotsInProxyInstance(proxyInstance.Value, streamCount);

                return proxyInstance.Value;
            }

            /// <summary>
            /// Finds the first proxy instance that has capacity for additionalstreams.
            /// </summary>
            /// <param name="slotCount"></param>
            /// <returns></returns>
            private int? FindProxyInstanceWithFreeStreamSlots(int slotCount)
            {
                foreach (var kvp in _proxyInstanceToStreamCountMap)
                {
                    // First fit in dictionary order. With a limit of 8 and instances at 6 and 3
                    // streams, a 3-stream camera skips the first (6+3=9 > 8) and lands on the
                    // second (3+3=6). If the new camera alone exceeds the limit, no instance ever
                    // matches, so each such camera gets a fresh instance of its own.
                    if (kvp.Value + slotCount <= _manager.MaxStreamsPerProxyInstance)
                    {
                        return kvp.Key;
                    }
                }
                return null;
            }

            private int CreateProxyInstance()
            {
                var instance = _nextProxyInstance;

                _proxyInstanceToStreamCountMap[instance] = 0;

                _nextProxyInstance++;
                _manager.Logger.LogInformation("Created proxy instance number {InstanceNumber} for proxy '{ProxyName}'.", instance, _proxyName);
                return instance;
            }

            private void ReserveSlotsInProxyInstance(int proxyInstanceNumber, int slotCount)
            {
                // This must run inside the ProxyInstanceInfo lock, because the read-modify-write
                // on the shared count map is not atomic.
                _proxyInstanceToStreamCountMap[proxyInstanceNumber] += slotCount;

                // At the moment we don't restrict the number of streams there can be per machine, thus there is no good way
                // to adjust the number of provided slots - this is a notable shortcoming.

                if (_proxyInstanceToStreamCountMap[proxyInstanceNumber] > _manager.MaxStreamsPerProxyInstance)
                {
                    _manager.Logger.LogWarning("The number of streams on proxy instance '{ProxyName}-{ProxyInstanceNumber}' is {MappedProxyInstanceNumber}, which exceeds the limit of {MaxStreamsPerProxyInstance}.",
                        _proxyName, proxyInstanceNumber, _proxyInstanceToStreamCountMap[proxyInstanceNumber], _manager.MaxStreamsPerProxyInstance);
                }
            }

            private void FreeSlotsInProxyInstance(int proxyInstanceNumber, int slotCount)
            {
                // Instances are never removed, even when their count drops to 0. An emptied
                // instance stays in the map and is reused by later first-fit searches, so instance
                // numbers are never handed out twice.
                _proxyInstanceToStreamCountMap[proxyInstanceNumber] -= slotCount;
            }
        }
    }
}
