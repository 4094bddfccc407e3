using System;

namespace VideoOS.Shared.CommandHandling
{
    /// <summary>
    /// Base of every command that the command processor, its executors and the command senders
    /// carry. The token pairs the command with its responses; the response mapper turns a
    /// response that a handler or a server gives into the one that the command's caller expects.
    /// </summary>
    [Serializable]
    public abstract class Command
    {
        private Guid _token;

        protected Command()
        {
            _token = Guid.NewGuid();
        }

        /// <summary>
        /// Unique per command; every response to the command carries it.
        /// </summary>
        public Guid Token
        {
            get { return _token; }
            set { _token = value; }
        }

        /// <summary>
        /// The default mapping hands the response on unchanged; a null result makes the sink
        /// ignore the response.
        /// </summary>
        public virtual Response ResponseMapper(Response response)
        {
            return response;
        }
    }
}
