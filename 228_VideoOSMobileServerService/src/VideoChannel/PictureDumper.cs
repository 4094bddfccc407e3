using System;
using System.Collections.Generic;
using System.IO;
using VideoOS.Mobile.Portable.VideoChannel;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    /// <summary>
    /// A diagnostic aid: while Dumping is on, writes the next FramesToBeDumped frames sent on the
    /// channel after each Start to files in the temporary folder.
    /// </summary>
    internal class PictureDumper
    {
        private int _framesLeft;

        public int FramesToBeDumped { get; set; }

        public bool Dumping { get; set; }

        public void Start()
        {
            _framesLeft = FramesToBeDumped;
        }

        public void OnNewPicture(IEnumerable<VideoData> data)
        {
            if (!Dumping)
            {
                return;
            }
            foreach (var frame in data)
            {
                if (_framesLeft <= 0 || frame.Content == null)
                {
                    return;
                }
                _framesLeft--;
                File.WriteAllBytes(Path.Combine(Path.GetTempPath(), "MobileServerFrame_" + Guid.NewGuid() + ".jpg"), frame.Content);
            }
        }
    }
}
