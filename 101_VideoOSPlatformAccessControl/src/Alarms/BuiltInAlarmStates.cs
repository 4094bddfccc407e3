namespace VideoOS.Platform.AccessControl.Alarms
{
    /// <summary>
    /// Alarm States for built-in system alarm types.
    /// </summary>
    public sealed class BuiltInAlarmStates
    {
        /// <summary>
        /// State ID for the <c>New</c> state.
        /// </summary>
        public const int New = 1;

        /// <summary>
        /// State ID for the <c>In progress</c> state
        /// </summary>
        public const int InProgress = 4;

        /// <summary>
        /// State ID for the <c>On hold</c> state.
        /// </summary>
        public const int OnHold = 9;

        /// <summary>
        /// State ID for the <c>Closed</c> state.
        /// </summary>
        public const int Closed = 11;
    }
}
