/*
 * Maps a step count onto an integer progress range. SetProgressMinMax picks the range and restarts
 * counting, SetProgressCurrentTotal reports how far along the steps are, and Progress interpolates
 * between the two bounds. One lock guards every write and the Progress read, so the four values
 * are always seen together across threads.
 */
namespace VideoOS.Mobile.Portable.Utilities
{
    using System;

    public class ProgressTracker : IProgressTracker, IProgressSet
    {
        private readonly object _locker = new object();
        public ProgressTracker()
        {
            CurrentIndex = 0;
            TotalCount = 1;
            MinProgress = 0;
            MaxProgress = 1;
        }

        public int Progress
        {
            get
            {
                lock (_locker)
                {
                    var progress = MinProgress;
                    try
                    {
                        // For example, a range of 10 to 50 with 3 of 4 steps gives 10 + (int)(40 *
                        // 0.75) = 40, because the cast truncates toward zero.
                        progress += (int)((MaxProgress - MinProgress) * ((float)CurrentIndex / TotalCount));
                    }
                    catch (Exception)
                    {
                        //do not throw this error for client part of the Portable library
                        //it leads to crash of Preview flow
                    }
                    return progress;
                }
            }
        }

        public uint CurrentIndex
        {
            get; private set;
        }

        public uint TotalCount
        {
            get; private set;
        }

        public int MinProgress
        {
            get; private set;
        }

        public int MaxProgress
        {
            get; private set;
        }

        public void SetProgressMinMax(int min, int max)
        {
            lock (_locker)
            {
                CurrentIndex = 0;
                TotalCount = 1;
                // The bounds are stored in order even if they are passed reversed, and the counts
                // are reset so Progress equals the lower bound.
                MaxProgress = Math.Max(min, max);
                MinProgress = Math.Min(min, max);
            }
        }

        public void SetProgressCurrentTotal(uint current, uint total)
        {
            lock (_locker)
            {
                CurrentIndex = current;
                TotalCount = Math.Max(current, total);
            }
        }
    }
}
