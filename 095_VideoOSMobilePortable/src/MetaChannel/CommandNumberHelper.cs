namespace VideoOS.Mobile.Portable.MetaChannel
{
    /// <summary>
    /// Process-wide source of command sequence numbers.
    /// </summary>
    public static class CommandNumberHelper
    {
        public static uint CommandNumber
        {
            // this is not thread safe, but in order to be thread safe this must 
            // use interlocked to increment _currCommandNumber
            get { return _currCommandNumber++; }
        }

        private static uint _currCommandNumber;
    }
}
