/*
 * Pairs a JPEG image with its recognition result and exposes the recognized plate and country as
 * read-only values.
 */
using VideoOS.LPR.Common.Domain;
using VideoOS.LPR.Common.WCF.DataContracts.RecognitionDetails;

namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    public interface ISnapshot
    {
        IJpegImageData JpegImageData { get; set; }
        RecognitionResult RecognitionResult { get; set; }
        string Plate { get; }
        string Country { get; }
    }
}
