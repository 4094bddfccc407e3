/*
 * Wraps platform configuration calls: it builds a stream data source for a camera item and reads a
 * camera's privacy protection entries.
 */
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Data;

namespace VideoOS.WebRTC.Helpers
{
    public class ConfigApiWrapper : IConfigApiWrapper
    {
        public StreamDataSource streamDataSource(Item camera)
        {
            return new StreamDataSource(camera);
        }

        public System.Collections.Generic.ICollection<PrivacyProtection> GetPrivacyProtections(FQID cameraId, bool isCorporate)
        {
            var c = new Camera(cameraId);
            // Non-corporate callers, and cameras without a privacy protection folder, get a new
            // empty list instead of the folder's collection.
            if (c.PrivacyProtectionFolder == null || !isCorporate)
            {
                return new System.Collections.Generic.List<PrivacyProtection>();
            }
            return c.PrivacyProtectionFolder.PrivacyProtections;
        }
    }
}
