using System;

namespace VideoOS.Mobile.Server.Service.TwoStepsVerification
{
    /// <summary>
    /// A verification code sent to a user: when it was issued and how often it was tried.
    /// </summary>
    public class IssuedCode
    {
        public IssuedCode(string code)
        {
            Code = code;
        }

        public string Code { get; }

        public DateTime IssuedTimeStamp { get; set; }

        public int RetryCount { get; set; }
    }
}
