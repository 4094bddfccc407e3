using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.Export
{
    /// <summary>
    /// A camera of an export with the microphone and speaker recorded with it (null where none).
    /// </summary>
    internal class CameraRelatedItems
    {
        public Item Camera { get; set; }

        public Item RelatedMicrohpone { get; set; }

        public Item RelatedSpeaker { get; set; }
    }
}
