/*
 * Holds the status server address and port that FeatureManager reads.
 */
namespace VideoOS.Event.Server.Communication
{
    public class FeatureManagerThreadParameters
    {
        public string Address;
        public int Port;
    }
}
