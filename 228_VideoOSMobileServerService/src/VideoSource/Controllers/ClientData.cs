using System;

namespace VideoOS.Mobile.Server.Service.VideoSource.Controllers
{
    /// <summary>
    /// A client registered with a playback controller (IPlaybackController.RegisterClient): its callbacks and
    /// whether it reports its own playback time back.
    /// </summary>
    internal class ClientData
    {
        public Guid Id { get; set; }

        public StateChanged StateChanged { get; set; }

        public TimeChanged TimeChanged { get; set; }

        public SpeedChanged SpeedChanged { get; set; }

        public ObtainFrame ObtainFrame { get; set; }

        public bool ClientProvidesFeedback { get; set; }

        public SequenceDataProvider SequenceDataProvider { get; set; }
    }
}
