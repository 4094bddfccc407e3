/*
 * Live source variant built on a RawLiveSource plugged into the base LiveVideoSource; raw content
 * events are passed on to OnRawData, while exceptions carried by ordinary content events are
 * logged and raised through the base exception event.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Live;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    internal class SegmentedLiveVideoSource : LiveVideoSource
    {
        private RawLiveSource _rawLiveSource;

        public SegmentedLiveVideoSource(Item camera) : base(camera)
        {
        }

        public override bool CreateRsChannel()
        {
            _rawLiveSource = new RawLiveSource(Camera) { SingleFrameQueue = false };
            LiveSource = _rawLiveSource;
            return LiveSource != null;
        }

        public override bool CloseRsChannel()
        {
            // Clears only this class's reference; the rest of closing is left to the base.
            _rawLiveSource = null;
            return base.CloseRsChannel();
        }

        public EventHandler OnRawData { get; set; }
        /// <summary>
        /// Raw events go to OnRawData with the original sender; a LiveContentEventArgs is acted on
        /// only when it carries an exception, and any other args are dropped.
        /// </summary>
        protected override void LiveSourceContentEventHandler(object sender, EventArgs e)
        {
            if (e is LiveContentRawEventArgs rawArgs)
            {
                if (OnRawData != null)
                {
                    OnRawData.Invoke(sender, e);
                }
            }
            else
            {
                if (e is LiveContentEventArgs args)
                {
                    if (args.Exception != null)
                    {

                        VideoOS.Platform.EnvironmentManager.Instance.Log(false, "LiveVideoSource:ContentEvent", args.Exception.Message);
                        LiveSourceContentExceptionEvent(this, args.Exception);
                    }
                }
            }
        }
    }
}
