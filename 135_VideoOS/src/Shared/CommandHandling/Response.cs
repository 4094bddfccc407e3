using System;

namespace VideoOS.Shared.CommandHandling
{
    /// <summary>
    /// Base of every response to a command. The response sinks set its token to the token of the
    /// command it answers.
    /// </summary>
    [Serializable]
    public abstract class Response
    {
        private Guid _token;

        public Guid Token
        {
            get { return _token; }
            set { _token = value; }
        }
    }
}
