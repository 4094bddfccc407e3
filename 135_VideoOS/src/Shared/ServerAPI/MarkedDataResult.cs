/*
 * Wraps the result of a marked-data operation from one server and exposes it through this
 * namespace's types. Nothing is copied or converted at construction. Each property read goes back
 * to the wrapped result and builds fresh FaultDevice, WarningDevice and MarkedData wrappers, or
 * maps the status enum, so reading a property twice gives two separate objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// MeltaLio Smart Client MarketDataResult class with support for multiple servers (multi-site)
    /// </summary>
    public sealed class MarkedDataResult
    {
        /// <summary>
        /// Held by reference and read on every property access. The constructor does not check it
        /// for null, so a null value only surfaces when a property is first read.
        /// </summary>
        private readonly IMarkedDataResult _apiMarkedDataResult;

        /// <summary>
        /// The ServerId for the bookmark. In multi-site setups this will contain the specific ServerId for the server the bookmark is defined on.
        /// </summary>
        public Guid ServerId { get; private set; }

        /// <summary>
        /// List of devices with marked data fault
        /// </summary>
        public ReadOnlyCollection<FaultDevice> FaultDevices
        {
            get
            {
                // A new list is built on every read, so the returned collection is a snapshot of
                // new wrappers rather than a live view of the source list.
                List<FaultDevice> faultDevices = new List<FaultDevice>();
                // A null source list gives an empty collection instead of null, so callers can
                // enumerate the result without checking for null.
                if (_apiMarkedDataResult.FaultDevices != null)
                {
                    foreach (IFaultDevice faultDevice in _apiMarkedDataResult.FaultDevices)
                    {
                        // Each FaultDevice keeps the source item and reads DeviceId, ErrorCode and
                        // Message from it only when those are accessed.
                        faultDevices.Add(new FaultDevice(faultDevice));
                    }
                }
                return new ReadOnlyCollection<FaultDevice>(faultDevices);
            }
        }

        /// <summary>
        /// List of devices with marked data warning
        /// </summary>
        public ReadOnlyCollection<WarningDevice> WarningDevices
        {
            get
            {
                // Follows the same pattern as FaultDevices: new wrappers on each read, and an
                // empty collection when the source list is null.
                List<WarningDevice> warningDevices = new List<WarningDevice>();
                if (_apiMarkedDataResult.WarningDevices != null)
                {
                    foreach (IWarningDevice warningDevice in _apiMarkedDataResult.WarningDevices)
                    {
                        warningDevices.Add(new WarningDevice(warningDevice));
                    }
                }
                return new ReadOnlyCollection<WarningDevice>(warningDevices);
            }
        }

        /// <summary>
        /// Marked data result
        /// </summary>
        public MarkedData MarkedData
        {
            get
            {
                // Passes this result's ServerId on, so the marked data carries the server it came
                // from. The wrapper is created even when the source MarkedData is null.
                return new MarkedData(ServerId, _apiMarkedDataResult.MarkedData);
            }
        }

        /// <summary>
        /// Status for marked data result
        /// </summary>
        public ResultStatus Status
        {
            get
            {
                // Maps the interface enum to the local ResultStatus by member name, one case per
                // value; for example, PartlySuccess maps to PartlySuccess.
                switch (_apiMarkedDataResult.Status)
                {
                    case Shared.ServerAPI.WCF.Interface.ResultStatus.Success:
                        {
                            return ResultStatus.Success;
                        }
                    case Shared.ServerAPI.WCF.Interface.ResultStatus.PartlySuccess:
                        {
                            return ResultStatus.PartlySuccess;
                        }
                    case Shared.ServerAPI.WCF.Interface.ResultStatus.Failed:
                        {
                            return ResultStatus.Failed;
                        }
                    case Shared.ServerAPI.WCF.Interface.ResultStatus.MarkedDataNotFound:
                        {
                            return ResultStatus.MarkedDataNotFound;
                        }
                    case Shared.ServerAPI.WCF.Interface.ResultStatus.FeatureNotLicensed:
                        {
                            return ResultStatus.FeatureNotLicensed;
                        }
                    case Shared.ServerAPI.WCF.Interface.ResultStatus.RecorderNotFound:
                        {
                            return ResultStatus.RecorderNotFound;
                        }
                    case Shared.ServerAPI.WCF.Interface.ResultStatus.ManagementServerUnavailable:
                    {
                        return ResultStatus.ManagementServerUnavailable;
                    }
                    case Shared.ServerAPI.WCF.Interface.ResultStatus.Unauthorized:
                        {
                            return ResultStatus.Unauthorized;
                        }
                    // Any interface status without its own case becomes Undefined rather than
                    // throwing.
                    default:
                        {
                            return ResultStatus.Undefined;
                        }
                }
            }
        }

        public MarkedDataResult(Guid serverId, IMarkedDataResult apiMarkedDataResult)
        {
            ServerId = serverId;
            _apiMarkedDataResult = apiMarkedDataResult;
        }
    }
}
