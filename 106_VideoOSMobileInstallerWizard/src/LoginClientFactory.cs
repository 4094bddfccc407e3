/*
 * Chooses the ILoginClient implementation for a surveillance type. Only a corporate system with a
 * basic user gets BasicUserLoginClient; every other combination gets the SOAP LoginClient.
 */
using VideoOS.Mobile.Management;

namespace VideoOS.Mobile.InstallerWizard
{
    public static class LoginClientFactory
    {
        public static ILoginClient CreateLoginClient(bool isBasicUser, SurveillanceType type)
        {
            ILoginClient client = null;

            switch (type)
            {
                case SurveillanceType.MeltaLioCorporate:
                    {
                        if (isBasicUser)
                        {
                            client = new BasicUserLoginClient();
                        }
                        else
                        {
                            client = new LoginClient();
                        }
                    }
                    break;
                // Express and any unlisted type ignore isBasicUser and always use the SOAP client.
                case SurveillanceType.MeltaLioExpress:
                default:
                    client = new LoginClient();
                    break;
            }

            return client;
        }
    }
}
