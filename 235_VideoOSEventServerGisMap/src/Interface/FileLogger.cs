/*
 * Abstract logging sink with Info, Warning, Error and Debug entries, each taking the origin of the
 * message and its text; Error and Debug also accept an exception. Callers in this code pass either
 * an object or a name string as the origin. The shared implementation is reached through Instance,
 * which only a subclass can set.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.EventServer.GisMap.Interface
{
    public abstract class FileLogger
    {
        private static FileLogger _instance;

        public abstract void Info(object origin, string text);
        public abstract void Warning(object origin, string text);

        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Error")]
        public abstract void Error(object origin, string text);

        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Error")]
        [SuppressMessage("Microsoft.Naming", "CA1719:ParameterNamesShouldNotMatchMemberNames", MessageId = "2#")]
        public abstract void Error(object origin, string text, Exception error);

        public abstract void Debug(object origin, string text);

        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Error")]
        public abstract void Debug(object origin, string text, Exception error);

        public static FileLogger Instance { get => _instance; protected set => _instance = value; }
    }
}
