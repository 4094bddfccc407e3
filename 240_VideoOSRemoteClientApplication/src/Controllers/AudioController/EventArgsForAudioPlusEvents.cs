/*
 * Event-argument types that carry the payloads of the audio controller's change events: the
 * outgoing speaker list, the meter level, the device lock and current-view filter flags, the
 * outgoing connection state, and the workroom whose devices changed. Each receives its value
 * through its constructor. The meter, lock and state types also expose virtual setters over
 * protected fields, so a handler or subclass can replace the value that later handlers read. The
 * speaker-list, filter and workroom types are read-only after construction.
 */
using System;
using System.Collections;

using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.AudioController
{
    public class ActiveOutgoingSpeakersChangedEventArgs : EventArgs
    {
        /// <param name="activeOutgoingSpeakers"></param>
        public ActiveOutgoingSpeakersChangedEventArgs(ArrayList activeOutgoingSpeakers)
        {
            // The reference is stored as given, not copied; AudioController passes its own speaker
            // list field, so handlers see the controller's live list.
            ActiveOutgoingSpeakers = activeOutgoingSpeakers;
        }

        public ArrayList ActiveOutgoingSpeakers { get; }
    }

    public class OutgoingAudioMeterEventArgs : EventArgs
    {
        protected int _outgoingAudioMeter;

        /// <param name="OutgoingAudioMeter"></param>
        public OutgoingAudioMeterEventArgs(int OutgoingAudioMeter)
        {
            _outgoingAudioMeter = OutgoingAudioMeter;
        }

        public virtual int OutgoingAudioMeter
        {
            get { return _outgoingAudioMeter; }
            set { _outgoingAudioMeter = value; }
        }
    }

    public class DevicesLockEventArgs : EventArgs
    {
        protected bool _locked;

        /// <param name="locked"></param>
        public DevicesLockEventArgs(bool locked)
        {
            _locked = locked;
        }

        public virtual bool Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }
    }

    public class CurrentViewDeviceFilterEventArgs : EventArgs
    {
        public CurrentViewDeviceFilterEventArgs(bool filtered)
        {
            Filtered = filtered;
        }

        public bool Filtered { get; }
    }

    public class OutgoingAudioConnectionStateEventArgs : EventArgs
    {
        protected VideoOS.UI.Common.Controllers.OutgoingAudioConnectionState _state;

        /// <param name="state"></param>
        public OutgoingAudioConnectionStateEventArgs(VideoOS.UI.Common.Controllers.OutgoingAudioConnectionState state)
        {
            _state = state;
        }

        public virtual VideoOS.UI.Common.Controllers.OutgoingAudioConnectionState State
        {
            get { return _state; }
            set { _state = value; }
        }
    }

    public class UIAvailableDevicesUpdatedArgs : EventArgs
    {
        public UIAvailableDevicesUpdatedArgs([NotNull] IWorkroom workroom)
        {
            // AudioController already checks the workroom before raising its event; this check
            // also covers any other code that builds these arguments.
            VideoOS.Utilities.Validation.ValidationExtensions.NullCheck(workroom);

            Workroom = workroom;
        }

        [NotNull]
        public IWorkroom Workroom { get; }
    }
}
