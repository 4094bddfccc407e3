namespace VideoOS.GatewayService.DataModels
{
    /// <summary>
    /// Optional fields stay null when omitted, so callers can tell a missing value from an explicit
    /// false or 1.0.
    /// </summary>
    public class PlaybackTimeNode
    {
        /*
        {
          "PlaybackTime": "2021-08-05T15:10:21.123Z",
          "SkipGaps": false, //optional, default is false
          "Speed": 1.0       //optional, default is 1.0
        }
         */
        public string PlaybackTime { get; set; }
        public bool? SkipGaps { get; set; } = null!;
        public double? Speed { get; set; } = null!;
    }
}
