// Stand-in for the NSpring logging library (NSpring.Logging.Logger): a logger drops events below its
// Level, keeps the rest in a buffer when buffering is on (written when BufferSize events are held,
// every AutoFlushInterval milliseconds, on Flush and on Close) and otherwise writes them at once.
using System;
using System.Collections.Generic;
using System.Threading;
using NSpring.Logging.Loggers;

namespace NSpring.Logging
{
    public abstract class Logger
    {
        private readonly object _sync = new object();
        private readonly List<LogEvent> _buffer = new List<LogEvent>();
        private Timer _autoFlushTimer;
        private bool _isOpen;

        public Level Level { get; set; } = Level.Debug;

        /// <summary>When true each event carries the id of the thread that logged it.</summary>
        public bool IsContextEnabled { get; set; }

        public bool IsBufferingEnabled { get; set; }

        public int BufferSize { get; set; } = 1000;

        /// <summary>Milliseconds between automatic flushes of the buffer; 0 turns them off.</summary>
        public int AutoFlushInterval { get; set; }

        public static Logger CreateFileLogger(string filePath, string outputPattern) => new FileLogger(filePath, outputPattern);

        public static Logger CreateConsoleLogger(string outputPattern) => new ConsoleLogger(outputPattern);

        public static Logger CreateWindowsEventLogger(string sourceName) => new WindowsEventLogger(sourceName);

        public void Open()
        {
            lock (_sync)
            {
                if (_isOpen)
                    return;
                AcquireResources();
                _isOpen = true;
                if (IsBufferingEnabled && AutoFlushInterval > 0)
                    _autoFlushTimer = new Timer(_ => Flush(), null, AutoFlushInterval, AutoFlushInterval);
            }
        }

        public void Close()
        {
            lock (_sync)
            {
                if (!_isOpen)
                    return;
                _autoFlushTimer?.Dispose();
                _autoFlushTimer = null;
                WriteBuffer();
                ReleaseResources();
                _isOpen = false;
            }
        }

        public void Flush()
        {
            lock (_sync)
            {
                WriteBuffer();
            }
        }

        /// <summary>Only a CompositeLogger has children; the other loggers refuse them.</summary>
        public virtual void AddChild(Logger childLogger)
        {
            throw new NotSupportedException(GetType().Name + " takes no child loggers.");
        }

        public void Log(Level level, string message)
        {
            if (level < Level)
                return;
            Log(new LogEvent(DateTime.Now, IsContextEnabled ? Thread.CurrentThread.ManagedThreadId : (int?)null, level, message));
        }

        internal void Log(LogEvent logEvent)
        {
            if (logEvent.Level < Level)
                return;
            lock (_sync)
            {
                if (!_isOpen)
                    throw new InvalidOperationException("The logger is not open.");
                if (!IsBufferingEnabled)
                {
                    Write(new[] { logEvent });
                    return;
                }
                _buffer.Add(logEvent);
                if (_buffer.Count >= BufferSize)
                    WriteBuffer();
            }
        }

        private void WriteBuffer()
        {
            if (_buffer.Count == 0 || !_isOpen)
                return;
            LogEvent[] events = _buffer.ToArray();
            _buffer.Clear();
            Write(events);
        }

        /// <summary>Opens what the logger writes to (a file, a child logger).</summary>
        protected virtual void AcquireResources() { }

        protected virtual void ReleaseResources() { }

        /// <summary>Writes events that passed the level, in the order they were logged.</summary>
        internal abstract void Write(IList<LogEvent> events);
    }
}
