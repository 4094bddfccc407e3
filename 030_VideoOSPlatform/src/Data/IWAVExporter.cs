/*
 * Declares an abstract audio exporter. Callers set the output options: destination or item list,
 * codec, channel count, sample rate and depth. Subclasses supply StartExport over a time range,
 * Progress, Cancel, error reporting and EndExport. Init and Close do nothing by default.
 */
using System.Collections.Generic;

namespace VideoOS.Platform.Data
{
    public abstract class IWAVExporter
    {
        public virtual void Init() { }
        public abstract bool StartExport(System.DateTime start, System.DateTime end);
        public virtual void Close() { }

        /// <summary>
        /// Use only if ExportToDisk == false
        /// </summary>
        public virtual List<Item> AudioList { get; set; }
        public virtual string Path { get; set; }
        public virtual bool ExportToDisk { get; set; }
        public virtual bool ExportToMediaBurner { get; set; }
        public virtual char MediaBurnerDriverLetter { get; set; }
        public virtual string ExportName { get; set; }
        public virtual string FileName { get; set; }
        public virtual string Codec { get; set; }
        /// <summary>
        /// The base returns a new empty array on every read, so a subclass that does not override
        /// this lists no codecs.
        /// </summary>
        public virtual string[] CodecList => new string[] { };
        public virtual int Channels { get; set; }
        public virtual int AudioSampleRate { get; set; }
        public virtual int AudioSampleDepth { get; set; }

        public abstract int Progress { get; }
        public abstract void Cancel();
        public abstract int LastError { get; }
        /// <summary>
        /// Defaults to 0 for subclasses that report no detailed error code.
        /// </summary>
        public virtual int LastDetailedError => 0;
        public abstract string LastErrorString { get; }
        public abstract void EndExport();
    }
}
