using VideoOS.Utilities.Network;

namespace VideoOS.Common.Integration
{
    using System;
    using System.Net;

    /// <summary>
    /// Specifies an IP range.
    /// </summary>
    public class IPEndPointRange
    {
        #region Private fields

        private IPAddress _startIP;
        private IPAddress _endIP;
        private int _startPort;
        private int _endPort;
        private IPEndPoint _currentIPEndPoint;
        /// <summary>
        /// When true, the next Get call returns the start point itself instead of advancing, and
        /// CurrentIPEndPoint returns null.
        /// </summary>
        private bool _restarted = true;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="IPEndPointRange"/> class.
        /// </summary>
        /// <param name="startIP">The first IP address that will be part of the range.</param>
        /// <param name="endIP">The last IP address that will be part of the range.</param>
        /// <param name="portStart">The first IP port that will be part of the range.</param>
        /// <param name="portEnd">The last IP port that will be part of the range.</param>
        public IPEndPointRange(IPAddress startIP, IPAddress endIP, int portStart, int portEnd)
        {
            this._startIP = startIP;
            this._endIP = endIP;
            this._startPort = portStart;
            this._endPort = portEnd;

            // Any change to the bounds puts the iterator back at start address and start port.
            this.Reset();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IPEndPointRange"/> class.
        /// </summary>
        /// <param name="startIP">The first IP address that will be part of the range.</param>
        /// <param name="endIP">The last IP address that will be part of the range.</param>
        public IPEndPointRange(IPAddress startIP, IPAddress endIP)
            : this(startIP, endIP, 0, 0)
        {
        }
        #region Private methods

        /// <summary>
        /// Resets the iterator.
        /// </summary>
        private void Reset()
        {
            _currentIPEndPoint = new IPEndPoint(_startIP, _startPort);
            _restarted = true;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the first IP address that will be part of the range.
        /// </summary>
        /// <value>
        /// The first IP address.
        /// </value>
        public IPAddress StartIPAddress
        {
            get
            {
                return _startIP;
            }
            set
            {
                _startIP = value;
                this.Reset();
            }
        }

        /// <summary>
        /// Gets or sets the last IP address that will be part of the range.
        /// </summary>
        /// <value>
        /// The last IP address.
        /// </value>
        public IPAddress EndIPAddress
        {
            get
            {
                return _endIP;
            }
            set
            {
                _endIP = value;
                this.Reset();
            }
        }

        /// <summary>
        /// Gets or sets the first IP address port that will be part of the range.
        /// </summary>
        /// <value>
        /// The first IP port.
        /// </value>
        public int StartPort
        {
            get
            {
                return _startPort;
            }
            set
            {
                _startPort = value;
                this.Reset();
            }
        }

        /// <summary>
        /// Gets or sets the last IP address port that will be part of the range.
        /// </summary>
        /// <value>
        /// The last IP port.
        /// </value>
        public int EndPort
        {
            get
            {
                return _endPort;
            }
            set
            {
                _endPort = value;
                this.Reset();
            }
        }

        /// <summary>
        /// Gets the current IP endpoint that this iterator points to.
        /// </summary>
        /// <value>
        /// The current IP end point.
        /// </value>
        public IPEndPoint CurrentIPEndPoint
        {
            get
            {
                if (_restarted)
                {
                    return null;
                }
                // Copies are returned so callers cannot move the iterator by changing the
                // endpoint.
                return new IPEndPoint(this._currentIPEndPoint.Address, this._currentIPEndPoint.Port);
            }
        }

        /// <summary>
        /// Gets the current IP address that this iterator points to.
        /// NOTE, if the current IP address is assigned anything out of range, it will be normalized to
        /// the start IP address of the range.
        /// </summary>
        /// <value>
        /// The current IP address.
        /// </value>
        public IPAddress CurrentIPAddress
        {
            get
            {
                return _currentIPEndPoint.Address;
            }
            set
            {
                // An address outside the range is replaced by the start address. Setting either
                // way counts as started, so the next Get call advances from here.
                if (IsWithinRange(value))
                {
                    _currentIPEndPoint.Address = value;
                }
                else
                {

                    _currentIPEndPoint.Address = _startIP;
                }
                _restarted = false;
            }
        }
        #endregion
        #region Public methods

        /// <summary>
        /// Gets the next IP end point value.
        /// </summary>
        /// <returns></returns>
        public IPEndPoint GetNextIPEndPoint()
        {
            if (_restarted)
            {
                _restarted = false;
            }
            else
            {
                // Ports run from start to end inclusive for each address, then wrap to the next
                // address. For example, with ports 80 to 81 over .1 to .2 the order is .1:80,
                // .1:81, .2:80, .2:81, then .1:80 again.
                if (_currentIPEndPoint.Port + 1 > _endPort)
                {
                    _currentIPEndPoint.Port = _startPort;
                    this.IncrementIPAddress();
                }
                else
                {
                    _currentIPEndPoint.Port++;
                }
            }
            return new IPEndPoint(this._currentIPEndPoint.Address, this._currentIPEndPoint.Port);
        }
        /// <summary>
        /// Gets the next IP address value. Same as calling <see cref="IncrementIPAddress"/>.
        /// Resets itself when the maximum allowed value is exceeded.
        /// </summary>
        /// <returns></returns>
        public IPAddress GetNextIPAddress()
        {
            if (_restarted)
            {
                _restarted = false;
            }
            else
            {
                IncrementIPAddress();
            }
            return new IPAddress(_currentIPEndPoint.Address.GetAddressBytes());
        }

        /// <summary>
        /// Gets the previous IP address value. Same as calling <see cref="DecrementIPAddress"/>.
        /// Resets itself when below the minimum allowed value is exceeded.
        /// </summary>
        /// <returns></returns>
        public IPAddress GetPreviousIPAddress()
        {
            if (_restarted)
            {
                _restarted = false;
            }
            else
            {
                DecrementIPAddress();
            }
            return new IPAddress(_currentIPEndPoint.Address.GetAddressBytes());
        }

        private void IncrementIPAddress()
        {
            // After the end address comes the start address again, so iteration never stops by
            // itself and callers must count or compare.
            if (_currentIPEndPoint.Address.Equals(_endIP))
            {
                _currentIPEndPoint.Address = _startIP;
            }
            else
            {
                // This relies on the current address being reachable from start by single steps.
                // If the current address goes past the end address without equalling it, it will
                // never wrap.
                _currentIPEndPoint.Address = IPHelper.IncrementIPAddress(_currentIPEndPoint.Address);
            }
        }

        private void DecrementIPAddress()
        {
            if (_currentIPEndPoint.Address.Equals(_startIP))
            {
                _currentIPEndPoint.Address = _endIP;
            }
            else
            {
                _currentIPEndPoint.Address = IPHelper.DecrementIPAddress(_currentIPEndPoint.Address);
            }
        }

        /// <summary>
        /// Determines if the specified address is within the specified range.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <returns>boolean specifying if the address is within the range.</returns>
        public bool IsWithinRange(IPAddress address)
        {
            bool ret = false;
            if (IPHelper.IPAddressCompare(address, _startIP) >= 0 &&
                IPHelper.IPAddressCompare(address, _endIP) <= 0)
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Determines if the specified range is overlapping.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <returns>boolean specifying if the range is overlapping.</returns>
        /// <exception cref="System.ArgumentNullException">range</exception>
        public bool IsRangeOverlapping(IPEndPointRange range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            bool ret = false;
            // Ranges of different address families never overlap. Only the start address families
            // are compared.
            if (_startIP.AddressFamily == range.StartIPAddress.AddressFamily)
            {
                // The three tests cover: the other range ends inside this one, covers it entirely,
                // or starts inside it. Ports are ignored.
                if (IPHelper.IPAddressCompare(range.EndIPAddress, _startIP) >= 0 &&
                    IPHelper.IPAddressCompare(range.EndIPAddress, _endIP) <= 0)
                {
                    ret = true;
                }
                else if (IPHelper.IPAddressCompare(range.StartIPAddress, _startIP) <= 0 &&
                    IPHelper.IPAddressCompare(range.EndIPAddress, _endIP) >= 0)
                {
                    ret = true;
                }
                else if (IPHelper.IPAddressCompare(range.StartIPAddress, _startIP) >= 0 &&
                    IPHelper.IPAddressCompare(range.StartIPAddress, _endIP) <= 0)
                {
                    ret = true;
                }
            }
            return ret;
        }
        #endregion
    }
}
