/*
 * Reports the growth of a directory while something fills it. Start schedules a thread-pool Timer
 * that fires at once and then every watchTime milliseconds; each tick sums the size of every file
 * under the path with DirSize and raises OnProgress with that total and the fixed maxSize. Stop
 * and Dispose end the ticks by disposing the timer.
 */
using System;
using System.IO;
using System.Threading;

namespace VideoOS.Installer.Common.Utilities
{
    public class DirectoryPropergationWatcher : IDisposable
    {
        public event DirectoryPropergationDelegate OnProgress;
        
        public DirectoryPropergationWatcher(string path, long maxSize, int watchTime )
        {
            _path = path;
            _watchTime = watchTime;
            _maxSize = maxSize;
        }

        public void Start()
        {
            _timer = new Timer(Directory_Changed, this, 0, _watchTime);
        }

        public void Stop()
        {
            if(_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        public long DirSize(DirectoryInfo d)
        {
            long size = 0;
            // Add file sizes.
            try
            {
                // Files or directories that vanish while being measured are skipped: a file
                // deleted after listing is ignored, and a directory that no longer exists counts
                // only what was summed before the failure.
                FileInfo[] fis = d.GetFiles();
                if (fis == null)
                    return 0;

                foreach (FileInfo fi in fis)
                {
                    try
                    {
                        size += fi.Length;
                    }
                    catch (FileNotFoundException)
                    {
                        continue;
                    }
                }
                // Add subdirectory sizes.
                DirectoryInfo[] dis = d.GetDirectories();
                foreach (DirectoryInfo di in dis)
                {
                    size += DirSize(di);
                }
            }
            catch (DirectoryNotFoundException)
            {

            }
                 
            return size;
        }

        private void Directory_Changed(object sender)
        {
            if (OnProgress != null && !string.IsNullOrEmpty(_path))
            {
                var di = new DirectoryInfo(_path);

                // Runs on a thread-pool thread, so OnProgress handlers that touch UI controls must
                // marshal back to the UI thread themselves.
                OnProgress(DirSize(di), _maxSize);
            }
        }
        

        private Timer _timer;
        private readonly int _watchTime;
        private readonly string _path;
        private readonly long _maxSize;
    }

}
