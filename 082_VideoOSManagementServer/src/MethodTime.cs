/*
 * Holds one named timing record: a wall-clock TimeSpan plus integer logical read, physical read,
 * CPU time and elapsed time counts. The values can be set through either constructor or the
 * properties.
 */
using System;

namespace VideoOS.Management.Server
{
    public class MethodTime
    {
        public string Name
        {
            get;
            set;
        }

        public TimeSpan Time
        {
            get;
            set;
        }

        public int LogicalReads
        {
            get;
            set;
        }

        public int PhysicalReads
        {
            get;
            set;
        }

        public int CPUTime
        {
            get;
            set;
        }

        public int ElapsedTime
        {
            get;
            set;
        }

        /// <summary>
        /// Leaves Name null and every numeric value zero until the properties are set.
        /// </summary>
        public MethodTime()
        {
        }

        public MethodTime(string name, TimeSpan time, int logicalReads, int physicalReads, int cpuTime, int elapsedTime)
        {
            Name = name;
            Time = time;
            LogicalReads = logicalReads;
            PhysicalReads = physicalReads;
            CPUTime = cpuTime;
            ElapsedTime = elapsedTime;
        }
    }
}
