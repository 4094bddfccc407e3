// Stand-in for SSCM.Interface.Retriever: no system config manager runs here, so neither version of
// its interface is found, and callers take their path without one.
namespace SSCM.Interface.Retriever
{
    public static class Factory
    {
        public static ISSCM_1_1 Retrieve11Interface(string applicationName)
        {
            return null;
        }

        public static ISSCM_1_0 Retrieve10Interface(string applicationName)
        {
            return null;
        }
    }
}
