using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Background.ProcessRecognition
{
    /// <summary>
    /// Checks a detected plate against the match lists.
    /// </summary>
    public interface IMatchListRecognitionService
    {
        /// <summary>
        /// Perform a licence plate read using a license plate matcher.
        /// </summary>
        /// <param name="licensePlate"></param>
        /// <returns>true when match in a matchlist, otherwise false</returns>
        bool Process(DetectedLicensePlate licensePlate);
    }
}
