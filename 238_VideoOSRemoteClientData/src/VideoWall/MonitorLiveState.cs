/*
 * Runtime state for a monitor in live mode. It adds no data, so two live states are equal when
 * their SourceIds match.
 */
namespace VideoOS.RemoteClient.Data.VideoWall
{
    public class MonitorLiveState : MonitorState
    {
        /// <summary>
        /// Stamps SourceId with the current process's LocalId through the base constructor.
        /// </summary>
        public MonitorLiveState()
        {
        }

        /// <summary>
        /// Sets an explicit source id instead of LocalId; only code in this assembly can call it.
        /// </summary>
        internal MonitorLiveState(string sourceId)
            : base(sourceId)
        {
        }

        public override MonitorMode Mode
        {
            get { return MonitorMode.Live; }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // A state of any other type, including a playback state with the same SourceId, is
            // never equal.
            MonitorLiveState state = obj as MonitorLiveState;
            if (state == null)
            {
                return false;
            }

            // The cast selects the base MonitorState overload, which compares SourceId and Mode,
            // and avoids calling this method again.
            return Equals((MonitorState)state);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(MonitorLiveState left, MonitorLiveState right)
        {
            // Goes through object.Equals, so two nulls compare equal and null against a state does
            // not.
            return Equals(left, right);
        }

        public static bool operator !=(MonitorLiveState left, MonitorLiveState right)
        {
            return !Equals(left, right);
        }
    }
}
