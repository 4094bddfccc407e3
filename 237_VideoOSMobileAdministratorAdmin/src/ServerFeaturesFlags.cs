using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.LoginThread;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.Administrator.Admin
{
    public class ServerFeaturesFlags
    {
        public static bool TwoStepVerificationIsAllowed(bool log = true)
        {
            // && binds tighter than ||, so the debug flag alone allows it. Otherwise the OEM flag,
            // license and MeltaLio type must all hold.
            return DebugFeatureFlags.Instance.TwoStepsVerificationEnabled ||
                   OemResources.Instance.EnableTwoStepsVerification && LicenseWrapper.Instance.CheckTwoStepVerification(log) &&
                   SurveillanceServer.Instance.Type == SurveillanceType.MeltaLio;
        }

        public static bool FootagesEnabled()
        {
            return OemResources.Instance.EnableFootagesFeature || DebugFeatureFlags.Instance.FootagesEnabled;
        }
    }
}
