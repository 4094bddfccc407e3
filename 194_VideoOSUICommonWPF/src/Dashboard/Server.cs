/*
 * View model for one server's performance states, as filled by
 * DashboardDataProviderBase.NewServer. Setters always raise PropertyChanged, even when the value
 * is the same. ErrorState is derived from ServerErrorState and ServiceAvailable, so their setters
 * also notify ErrorState and TooltipServiceWarning. GetPriority ranks the server by its worst
 * counted state. The two tooltip properties turn states, trigger bits and UpdateTime into
 * localized text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using VideoOS.Common.Definition;
using VideoOS.Common.State;
using VideoOS.UI.Common.WPF.Dashboard.resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.UI.Common.WPF.Dashboard
{
    public class Server : ViewModelBase
    {
        /// <summary>
        /// Flag values sit in bits 0, 1, 16 and 17, so one trigger value can report several errors
        /// at once.
        /// </summary>
        [Flags]
        private enum FailoverStateTriggerValues
        {
            None = 0,
            SSLError = 1,
            AuthorizationError = 2,
            LocalSSLError = 65536,
            LocalAuthorizationError = 131072
        }

        private IState _serverErrorState;
        private State _cpuUsage;
        private State _gpuDecoding;
        private State _gpuMemory;
        private State _gpuRendering;
        private State _memoryAvailable;
        private State _freeSpace;
        private State _retentionTime;
        private State _serviceAvailable;
        private State _serverOnline;
        private double _triggerValue;
        /// <summary>
        /// The OR of all enum values, 1|2|65536|131072 = 196611, masks off every bit with no named
        /// flag.
        /// </summary>
        private static readonly uint ValidFailoverStateTriggerBits =
            Enum.GetValues(typeof(FailoverStateTriggerValues))   // get all possible values of FailoverStateTriggerValues
                .Cast<uint>()                                    // cast each value to uint
                .Aggregate(0u, (v1, v2) => v1 | v2);

        public Guid Id { get; set; }
        public string Name { get; set; }
        public ServerType ServerType { get; set; }

        public IState ServerErrorState
        {
            get { return _serverErrorState; }
            set
            {
                _serverErrorState = value;
                OnPropertyChanged(nameof(ErrorState));
                OnPropertyChanged(nameof(TooltipServiceWarning));
                OnPropertyChanged(nameof(ServerErrorState));
            }
        }

        public State CpuUsage
        {
            get { return _cpuUsage; }
            set
            {
                _cpuUsage = value;
                OnPropertyChanged(nameof(CpuUsage));
            }
        }

        public State GPUDecoding
        {
            get { return _gpuDecoding; }
            set
            {
                _gpuDecoding = value;
                OnPropertyChanged(nameof(GPUDecoding));
            }
        }

        public State GPUMemory
        {
            get { return _gpuMemory; }
            set
            {
                _gpuMemory = value;
                OnPropertyChanged(nameof(GPUMemory));
            }
        }

        public State GPURendering
        {
            get { return _gpuRendering; }
            set
            {
                _gpuRendering = value;
                OnPropertyChanged(nameof(GPURendering));
            }
        }

        public State MemoryAvailable
        {
            get { return _memoryAvailable; }
            set
            {
                _memoryAvailable = value;
                OnPropertyChanged(nameof(MemoryAvailable));
            }
        }

        public State FreeSpace
        {
            get { return _freeSpace; }
            set
            {
                _freeSpace = value;
                OnPropertyChanged(nameof(FreeSpace));
            }
        }

        public State RetentionTime
        {
            get { return _retentionTime; }
            set
            {
                _retentionTime = value;
                OnPropertyChanged(nameof(RetentionTime));
            }
        }

        public State ServiceAvailable
        {
            get { return _serviceAvailable; }
            set
            {
                _serviceAvailable = value;
                OnPropertyChanged(nameof(ErrorState));
                OnPropertyChanged(nameof(TooltipServiceWarning));
                OnPropertyChanged(nameof(ServiceAvailable));
            }
        }

        public State ServerOnline
        {
            get { return _serverOnline; }
            set
            {
                _serverOnline = value;
                OnPropertyChanged(nameof(ServerOnline));
            }
        }

        /// <summary>
        /// A non-null ServerErrorState with a non-zero TriggerValue overrides ServiceAvailable; a
        /// zero trigger value means the error record is ignored.
        /// </summary>
        public State ErrorState
        {
            get
            {
                if (ServerErrorState != null && ServerErrorState.TriggerValue != 0)
                {
                    return (State)ServerErrorState.State;
                }
                return ServiceAvailable;
            }
        }

        /// <summary>
        /// The worst of the server's states (Error 3 above Warning 2 above Ok 1); states above Error are not counted.
        /// The list shows the servers with the highest priority first.
        /// </summary>
        public int GetPriority()
        {
            // When every state is above Error, the filtered sequence is empty and DefaultIfEmpty
            // makes the result 0; a server with Ok (1) and Warning (2) returns 2.
            return new[] { CpuUsage, GPUDecoding, GPUMemory, GPURendering, MemoryAvailable, FreeSpace, RetentionTime, ServerOnline, ErrorState }
                .Where(s => s <= State.Error).Select(s => (int)s).DefaultIfEmpty().Max();
        }

        public string Report
        {
            // Delegates to ServerType, so ServerType must be set before this is read.
            get { return ServerType.Report; }
        }

        public DateTime UpdateTime { get; set; }

        public double TriggerValue
        {
            get { return _triggerValue; }
            set
            {
                _triggerValue = value;
                OnPropertyChanged(nameof(TriggerValue));
            }
        }

        public string TooltipServerWarning
        {
            get
            {
                // Shows text only when ServerOnline is Alert. A MinValue UpdateTime means no time
                // is known, so the short text is used.
                if (ServerOnline == State.Alert)
                {
                    if (UpdateTime != DateTime.MinValue)
                    {
                        return string.Format(CultureInfo.CurrentCulture, Strings.TooltipSingleServerWarningText, UpdateTime.ToLocalTime());
                    }
                    return Strings.TooltipSingleServerWarningTextShort;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Truncates the double to uint and then masks it: 65539 becomes
        /// SSLError|AuthorizationError|LocalSSLError, and 4 becomes None.
        /// </summary>
        private static FailoverStateTriggerValues ConvertTriggerValueToFailoverState(double triggerValue)
        {
             //The recording server publishes state trigger values only in bits that are mapped to the enum values.
            return (FailoverStateTriggerValues)((uint)triggerValue & ValidFailoverStateTriggerBits);
        }

        public string TooltipServiceWarning
        {
            get
            {
                // Warning and Alert on the combined ErrorState are the only states that produce
                // text; all others give an empty string.
                if (ErrorState == State.Warning || ErrorState == State.Alert)
                {
                    var sb = new StringBuilder();

                    // Get detailed tooltip for failover server
                    if (ServerType?.IsFailoverServer() == true && ServerErrorState?.StateType == 18)
                    {
                        var triggerValues = ConvertTriggerValueToFailoverState(TriggerValue);
                        if (triggerValues.HasFlag(FailoverStateTriggerValues.AuthorizationError))
                        {
                            sb.AppendLine(Strings.TooltipFailoverServerAuthorizationErrorTextShort);
                        }
                        if (triggerValues.HasFlag(FailoverStateTriggerValues.SSLError))
                        {
                            sb.AppendLine(Strings.TooltipFailoverServerSSLErrorTextShort);
                        }
                        if (triggerValues.HasFlag(FailoverStateTriggerValues.LocalAuthorizationError))
                        {
                            sb.AppendLine(Strings.TooltipFailoverServerLocalAuthorizationErrorTextShort);
                        }
                        if (triggerValues.HasFlag(FailoverStateTriggerValues.LocalSSLError))
                        {
                            sb.AppendLine(Strings.TooltipFailoverServerLocalSSLErrorTextShort);
                        }
                    }
                    // Trim drops the newline added by the last AppendLine. If no flag was set, the
                    // builder is empty and the generic warning text is used.
                    if (sb.Length > 0)
                    {
                        return sb.ToString().Trim();
                    }

                    // Default tooltip
                    if (UpdateTime != DateTime.MinValue)
                    {
                        return string.Format(CultureInfo.CurrentCulture, Strings.TooltipServiceWarning, UpdateTime.ToLocalTime());
                    }
                    return Strings.TooltipServiceWarningShort;
                }
                return string.Empty;
            }
        }
    }
}
