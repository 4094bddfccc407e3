// Stand-in for the NSpring logging library (NSpring.Logging.Level): the four levels that callers use,
// ordered by priority so that a logger drops events below its threshold.
using System;

namespace NSpring.Logging
{
    public sealed class Level : IComparable<Level>
    {
        public static readonly Level Debug = new Level(10, "Debug");
        public static readonly Level Info = new Level(20, "Info");
        public static readonly Level Warning = new Level(30, "Warning");
        public static readonly Level Error = new Level(40, "Error");

        private Level(int priority, string name)
        {
            Priority = priority;
            Name = name;
        }

        private int Priority { get; }

        public string Name { get; }

        public int CompareTo(Level other) => Priority.CompareTo(other.Priority);

        public static bool operator <(Level a, Level b) => a.Priority < b.Priority;
        public static bool operator >(Level a, Level b) => a.Priority > b.Priority;
        public static bool operator <=(Level a, Level b) => a.Priority <= b.Priority;
        public static bool operator >=(Level a, Level b) => a.Priority >= b.Priority;

        public override string ToString() => Name;
    }
}
