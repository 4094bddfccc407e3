/*
 * Holds a visual element's state Guid and its new and in-progress alarm counts as a plain class
 * with no serialization attributes. It tracks the same two counts that AlarmObjectState carries on
 * the wire.
 */
namespace VideoOS.EventServer.Maps.Domain.Entities
{
	
    public class VisualElementStatus {
        
        private System.Guid _state;
        
        private int _newAlarms;
        
        private int _inProgressAlarms;
        
        public VisualElementStatus() {
			_state = VisualElementStateTypes.Unknown;
			_newAlarms = 0;
			_inProgressAlarms = 0;
        }
        
        /// <summary>
        /// Calls the parameterless constructor first, which sets Unknown and zero counts, then
        /// overwrites all three, so those defaults remain only when the parameterless constructor
        /// is used alone.
        /// </summary>
        public VisualElementStatus(System.Guid state, int newAlarms, int inProgressAlarms) : 
                this() {
            this._state = state;
            this._newAlarms = newAlarms;
            this._inProgressAlarms = inProgressAlarms;
        }
        
        public virtual System.Guid State {
            get {
                return this._state;
            }
            set {
                this._state = value;
            }
        }
        
        public virtual int NewAlarms {
            get {
                return this._newAlarms;
            }
            set {
                this._newAlarms = value;
            }
        }
        
        public virtual int InProgressAlarms {
            get {
                return this._inProgressAlarms;
            }
            set {
                this._inProgressAlarms = value;
            }
        }
    }
}
