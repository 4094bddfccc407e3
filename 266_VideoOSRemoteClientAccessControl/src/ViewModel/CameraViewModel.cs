using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;

namespace VideoOS.RemoteClient.AccessControl.ViewModel
{
    /// <summary>
    /// A camera shown with an access request or a unit, with the microphone and speaker related to
    /// it where the access request rule allows them (no rule allows both).
    /// </summary>
    public class CameraViewModel
    {
        public CameraViewModel(Item cameraItem, AccessRequestRuleAction accessRequestRuleAction)
        {
            CameraItem = cameraItem;
            var related = cameraItem.GetRelated() ?? new List<Item>();
            if (accessRequestRuleAction == null || accessRequestRuleAction.MicrophonesEnabled)
            {
                MicrophoneId = related.FirstOrDefault(item => item.FQID.Kind == Kind.Microphone)?.FQID;
            }
            if (accessRequestRuleAction == null || accessRequestRuleAction.SpeakersEnabled)
            {
                SpeakerId = related.FirstOrDefault(item => item.FQID.Kind == Kind.Speaker)?.FQID;
            }
        }

        public Item CameraItem { get; }

        public FQID Id => CameraItem.FQID;

        public string Name => CameraItem.Name;

        public FQID MicrophoneId { get; }

        public FQID SpeakerId { get; }
    }
}
