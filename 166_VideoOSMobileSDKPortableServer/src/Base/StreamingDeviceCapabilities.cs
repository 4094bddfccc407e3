/*
 * Holds the capability flags shared by streaming devices, all false until InitFromCommand reads
 * them from a device parameter dictionary, plus a raw copy of those parameters. Subclasses
 * override InitFromCommand, call this version first, then parse their own keys.
 */
using System.Collections.Generic;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public class StreamingDeviceCapabilities : IStreamingDeviceCapabilities
    {
        public bool LiveEnabled { get; private set;}

        public bool PlaybackEnabled { get; private set; }

        public bool BookmarkAddEnabled { get; private set;  }

        public bool BookmarkDeleteEnabled { get; private set; }

        public bool BookmarkEditEnabled { get; private set; } 

        public bool BookmarkViewEnabled { get; private set; }

        /// <summary>
        /// Raw parameters from the last InitFromCommand; subclasses may add to it after the base
        /// call.
        /// </summary>
        protected readonly Dictionary<string, string> _capabilities = new Dictionary<string, string>();

        public StreamingDeviceCapabilities()
        {
            LiveEnabled = false;
            PlaybackEnabled = false;
            BookmarkAddEnabled = false;
            BookmarkDeleteEnabled = false;
            BookmarkViewEnabled = false;
            BookmarkEditEnabled = false;
        }

        public Dictionary<string, string> Capabilities
        {
            get
            {
                // Returns a fresh copy on each read, so callers can change it without touching the
                // stored parameters.
                return new Dictionary<string, string>(_capabilities);
            }
        }

        public virtual void InitFromCommand(Dictionary<string, string> deviceParams)
        {
            // Cleared first so keys from an earlier command don't linger, although flags whose
            // keys are missing keep their earlier values.
            _capabilities.Clear();
            
            LiveEnabled = CapabilitiesHelper.ExtractBool(deviceParams, "Live", LiveEnabled);
            PlaybackEnabled = CapabilitiesHelper.ExtractBool(deviceParams, "Playback", PlaybackEnabled);
            BookmarkAddEnabled = CapabilitiesHelper.ExtractBool(deviceParams, "BookmarkAdd", BookmarkAddEnabled);
            BookmarkDeleteEnabled = CapabilitiesHelper.ExtractBool(deviceParams, "BookmarkDelete", BookmarkDeleteEnabled);
            BookmarkViewEnabled = CapabilitiesHelper.ExtractBool(deviceParams, "BookmarkView", BookmarkViewEnabled);
            BookmarkEditEnabled = CapabilitiesHelper.ExtractBool(deviceParams, "BookmarkEdit", BookmarkEditEnabled);

            CapabilitiesHelper.CopyDictionary(deviceParams, _capabilities);
        }
    }
}
