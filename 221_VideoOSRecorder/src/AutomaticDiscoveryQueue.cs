/*
 * Holds devices found by automatic discovery until they are collected. AddDiscovery parses each
 * XML result, skips a repeat of a recently queued identifier, refuses new entries once 100 are
 * held, and fills in a missing MAC address by lookup. Only then does it enqueue the device and
 * start the identifier's discard period. QueryDiscoveries hands back everything queued and empties
 * the queue, so each entry is returned once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using VideoOS.Common.Integration;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Keeps recently automatically discovered devices.
    /// </summary>
    public class AutomaticDiscoveryQueue : IAutomaticDiscoveryQueue
    {
        /// <summary>
        /// These are the capacity, the discard period in seconds and the minimum gap between
        /// queue-full warnings in milliseconds; the last two both equal one hour.
        /// </summary>
        private readonly int _maxQueueSize = 100;
        private readonly int _discardSeconds = 3600;
        private readonly int _queueLimitMsgInterval = 3600000;

        private readonly Queue<AutomaticScanResult> _discoveries;
        private readonly ILog _logger;
        private DateTime _queueLimitLastMsgTime;
        /// <summary>
        /// A replacement set here takes effect on the next AddDiscovery call; the default is built
        /// in the constructor with the one-hour discard period.
        /// </summary>
        private IQuickDiscardHandler _quickDiscardHandler;
        /// <summary>
        /// _addDiscoveryLock makes whole AddDiscovery calls run one at a time, while _queueLock
        /// guards only the queue, which QueryDiscoveries also touches.
        /// </summary>
        private object _addDiscoveryLock = new object();
        private object _queueLock = new object();

        internal int MaxQueueSize
        {
            get { return _maxQueueSize; }
        }

        internal IQuickDiscardHandler QuickDiscardHandler
        {
            get { return _quickDiscardHandler; }
            set { _quickDiscardHandler = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        internal AutomaticDiscoveryQueue(ILog logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            _logger = logger;
            // Example: with a 3600000 ms interval the last-message time starts exactly one hour in
            // the past, so the elapsed-time test at a full queue passes on the first attempt.
            _queueLimitLastMsgTime = DateTime.Now.AddMilliseconds(-1 * _queueLimitMsgInterval); // initialize to ensure one message is logged after start

            _quickDiscardHandler = new QuickDiscardHandler(_discardSeconds);
            
            _discoveries = new Queue<AutomaticScanResult>();
        }

        /// <summary>
        /// Adds a new discovery from XML data
        /// </summary>
        /// <param name="data">XML data</param>
        public void AddDiscovery(string data)
        {
            lock (_addDiscoveryLock)
            {
                AutomaticScanResult autoDiscoveredDevice;
                using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(data)))
                {
                    var serializer = new XmlSerializer(typeof(AutomaticScanResult));
                    // Malformed XML makes Deserialize throw an InvalidOperationException, which is
                    // not caught here and leaves this method.
                    autoDiscoveredDevice = serializer.Deserialize(ms) as AutomaticScanResult;
                }

                if (autoDiscoveredDevice != null)
                {
                    // A device counts as a repeat only while the discard period of its identifier
                    // is still running, and that period is set only after a successful enqueue.
                    if (_quickDiscardHandler.CanDiscard(autoDiscoveredDevice.Discovery.Identifier))
                    {
                        _logger.LogInfo(string.Format(CultureInfo.CurrentCulture, "AutomaticDiscoveryQueue: Device '{0}' was already discovered. Skip.", autoDiscoveredDevice.Discovery.IPAddress));
                        return;
                    }

                    lock (_queueLock)
                    {
                        // The capacity check and the later enqueue take the queue lock separately.
                        // Because AddDiscovery calls are serialized, only QueryDiscoveries can run
                        // in between, and it only shrinks the queue, so the count stays at 100 or
                        // less.
                        if (_discoveries.Count >= 
                            _maxQueueSize)
                        {
                            var elapsedMilliseconds = (DateTime.Now - _queueLimitLastMsgTime).TotalMilliseconds;
                            if (elapsedMilliseconds >= 
                                _queueLimitMsgInterval) // only print the message if last time was at least this time ago
                            {
                                _logger.LogWarning(string.Format(CultureInfo.CurrentCulture, "AutomaticDiscoveryQueue: AddDiscovery for device '{0}' Failed: Maximum queue size has been reached!", autoDiscoveredDevice.Discovery.IPAddress));
                                _queueLimitLastMsgTime = DateTime.Now;
                            }
                            // A device rejected for lack of space gets no discard entry, so its
                            // next discovery is tried again.
                            return; // no more space in the queue
                        }
                    }

                    if (autoDiscoveredDevice.Discovery.MacAddress == null)
                    {
                        // The lookup runs outside the queue lock, so a slow lookup holds up other
                        // adds but not QueryDiscoveries.
                        autoDiscoveredDevice.Discovery.MacAddress = MacAddressHelper.QueryMacAddress(autoDiscoveredDevice.Discovery.IPAddress);
                    }
                    
                    // A device whose MAC is still unknown is dropped without a discard entry and
                    // is retried when it is found again.
                    if (autoDiscoveredDevice.Discovery.MacAddress != null)
                    {
                        _logger.LogInfo(string.Format(CultureInfo.CurrentCulture, "AutomaticDiscoveryQueue: AddDiscovery for device '{0}' is completed!", autoDiscoveredDevice.Discovery.IPAddress));

                        // The discard period starts only after the enqueue, so the same identifier
                        // arriving within the hour is skipped at the repeat check above.
                        lock (_queueLock)
                        {
                            //Add the discovery to the queue
                            _discoveries.Enqueue(autoDiscoveredDevice);
                        }
                        //Discard for this recorder for a while
                        _quickDiscardHandler.DiscardAddress(autoDiscoveredDevice.Discovery.Identifier);
                    }
                    else
                    {
                        _logger.LogWarning(string.Format(CultureInfo.CurrentCulture, "AutomaticDiscoveryQueue: AddDiscovery for device '{0}' Failed: MacAddress could not retrieved!", autoDiscoveredDevice.Discovery.IPAddress));
                    }
                }
            }
        }

        /// <summary>
        /// Gets all discoveries on the local network. Remove the returned discoveries from the queue.
        /// </summary>
        public IEnumerable<AutomaticScanResult> QueryDiscoveries()
        {
            lock (_queueLock)
            {
                // The snapshot and the clear run under the same lock, so no add can land between
                // them and be lost. An empty queue yields an empty array.
                var result = _discoveries.ToArray();
                _discoveries.Clear();

                return result;
            }
        }
    }
}
