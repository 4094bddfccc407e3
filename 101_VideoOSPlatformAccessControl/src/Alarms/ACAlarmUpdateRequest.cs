namespace VideoOS.Platform.AccessControl.Alarms
{
    /// <summary>
    /// Class representing change requests that can be made to an alarm via the integration plugin API. 
    /// </summary>
    public class ACAlarmUpdateRequest
    {
        /// <summary>
        /// Gets or sets the new alarm state 
        /// </summary>
        public int? State { get; set; }

        /// <summary>
        /// Gets or sets the comment that this api call should add to the alarm. 
        /// </summary>
        /// <remarks>
        /// It is the responsibility of the ACIntegration implementor to prefix this comment with who made the request and why. 
        /// </remarks>
        public string Comment { get; set; }
    }
}
