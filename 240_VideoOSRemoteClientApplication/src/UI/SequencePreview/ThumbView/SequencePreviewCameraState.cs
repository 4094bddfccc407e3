/*
 * Four named camera states with fixed values 0 to 3, from Ok to Broken.
 */
#region


#endregion

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView
{
    public enum SequencePreviewCameraState
    {
        Ok = 0,
        NoSequences = 1,
        PartlyFunctional = 2,
        Broken = 3
    }
}
