/*
 * Plain holder pairing a challenge string with a hash string.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    class ChallengePair
    {
        public string Challenge { get; set; }
        public string Hash { get; set; }
    }
}
