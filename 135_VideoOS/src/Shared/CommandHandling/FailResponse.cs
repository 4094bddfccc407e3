/*
 * Serializable Response subclass with no members beyond a parameterless constructor.
 */
using System;

namespace VideoOS.Shared.CommandHandling
{
    [Serializable]
    public class FailResponse : VideoOS.Shared.CommandHandling.Response
    {
        public FailResponse()
            : base()
        { }
    }
}
