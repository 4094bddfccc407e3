/*
 * A span stored as whole microseconds in a long, used by LoginInfo.TimeToLive and by the time
 * limits in the client's search calls.
 */
namespace VideoOS.WebService.Common.ServerCommandService {
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="TimeDuration", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("TimeDuration: MicroSeconds={MicroSeconds}")]
    public class TimeDuration {
        
        /// <summary>
        /// To get a TimeSpan, multiply by 10, since a tick is 100 ns: 1,500,000 µs becomes
        /// 15,000,000 ticks, which is 1.5 s.
        /// </summary>
        private long MicroSecondsField;
        
        [DataMemberAttribute()]
        public long MicroSeconds {
            get {
                return this.MicroSecondsField;
            }
            set {
                this.MicroSecondsField = value;
            }
        }
    }
}
