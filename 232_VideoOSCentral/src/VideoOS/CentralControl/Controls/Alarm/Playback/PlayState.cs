namespace VideoOS.CentralControl.Controls.Alarm.Playback
{
    /// <summary>
    /// The direction of playback, or none.
    /// </summary>
    public enum PlayState
    {
        Reverse = -1,
        Stop = 0,
        Forward = 1,
        ForwardOnNextFrame = 2,
    }
}
