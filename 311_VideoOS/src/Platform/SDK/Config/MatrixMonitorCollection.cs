using System;
using System.Collections.Generic;

using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// MatrixMonitor collection.
    /// </summary>
	public class MatrixMonitorCollection
	{
        /// <summary>
        /// Holds matrix monitors in configuration order for enumeration, plus a guid index for
        /// lookup.
        /// </summary>
        private ISystemInfo _systemInfo;
        private List<MatrixMonitor> _list = new List<MatrixMonitor>();
        private Dictionary<Guid, MatrixMonitor> _matrixMonitors = new Dictionary<Guid, MatrixMonitor>();

        internal MatrixMonitorCollection()
        {
        }

        internal MatrixMonitorCollection(ISystemInfo systemInfo)
        {
            _systemInfo = systemInfo;

            // Without configuration info the collection stays empty instead of failing.
            if (_systemInfo.ConfigurationInfo != null)
            {
                CreateMatrixCollection();
            }
        }

        private void CreateMatrixCollection()
        {
            foreach (IMatrixMonitorInfo info in _systemInfo.ConfigurationInfo.MatrixMonitors)
            {
                MatrixMonitor newMonitor = new MatrixMonitor(info);
                _list.Add(newMonitor);
                // The indexer means a duplicate guid overwrites the earlier lookup entry, while
                // both copies remain in the enumeration list.
                _matrixMonitors[newMonitor.Guid] = newMonitor;
            }
        }

        /// <summary>
        /// Gets the Matrix Monitor with the specified GUID.
        /// </summary>
        public MatrixMonitor this[Guid guid] => _matrixMonitors.TryGetValue(guid, out MatrixMonitor matrixMonitor) ? matrixMonitor : null;

        internal bool ContainsKey(Guid id) => _matrixMonitors.ContainsKey(id);

        /// <summary>
        /// Returns an enumerator that can be used to iterate through the MatrixMonitorCollection.
        /// </summary>
        /// <returns>An IEnumerator of MatrixMonitor objects.</returns>
        public IEnumerator<MatrixMonitor> GetEnumerator()
        {
            return _list.GetEnumerator();
        }
	}
}
