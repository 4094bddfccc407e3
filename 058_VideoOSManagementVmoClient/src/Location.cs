/*
 * Exposes a monitor's position as X and Y coordinates that read and write the monitor's own
 * LocationX and LocationY properties, so no position is kept in this object.
 */
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    public class Location
    {
        private Monitor _monitor;

        internal Location(Monitor monitor)
        {
            _monitor = monitor;
        }

        public double X
        {
            get => _monitor.GetPropertyValue<double>("LocationX");
            set => _monitor.SetPropertyValue("LocationX", value);
        }

        public double Y
        {
            get => _monitor.GetPropertyValue<double>("LocationY");
            set => _monitor.SetPropertyValue("LocationY", value);
        }
    }
}
