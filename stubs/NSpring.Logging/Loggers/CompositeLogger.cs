// Stand-in for the NSpring logging library (NSpring.Logging.Loggers.CompositeLogger): hands each event
// to every child logger, each of which applies its own level. Opening, flushing and closing it does the
// same to the children.
using System.Collections.Generic;

namespace NSpring.Logging.Loggers
{
    public sealed class CompositeLogger : Logger
    {
        private readonly List<Logger> _children = new List<Logger>();

        public override void AddChild(Logger childLogger)
        {
            lock (_children)
            {
                _children.Add(childLogger);
            }
        }

        private Logger[] Children
        {
            get
            {
                lock (_children)
                {
                    return _children.ToArray();
                }
            }
        }

        protected override void AcquireResources()
        {
            foreach (Logger child in Children)
                child.Open();
        }

        protected override void ReleaseResources()
        {
            foreach (Logger child in Children)
                child.Close();
        }

        internal override void Write(IList<LogEvent> events)
        {
            foreach (Logger child in Children)
            {
                foreach (LogEvent logEvent in events)
                    child.Log(logEvent);
                child.Flush();
            }
        }
    }
}
