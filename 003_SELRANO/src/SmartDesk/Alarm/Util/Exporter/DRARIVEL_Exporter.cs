/*
 * Runs one media export of a camera list and time range to a folder, in DB, AVI or MKV format,
 * through the platform export SDK. startExport gathers the cameras' related audio devices,
 * configures the exporter picked by the format number and starts it. If the start succeeds, it
 * turns on a one-second timer. Each tick reads the exporter's progress and last error, ends and
 * drops the exporter once it fails or reaches 100, and raises progressEventHandler with a
 * DBMediaExporterProgressEvent. The constructor initializes the export environment, so an instance
 * must exist before startExport runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.SDK.Export;
using AVIExporter = VideoOS.Platform.Data.AVIExporter;
using DBExporter = VideoOS.Platform.Data.DBExporter;
using MKVExporter = VideoOS.Platform.Data.MKVExporter;

namespace SELRANO.SmartDesk.Alarm.Util.Exporter
{
    //==============================================================
    //DRARIVEL_Exporter
    //==============================================================
    //
    //  This sample shows how to setup and perform an export
    //  As a feature it includes information about how to get a 
    //  list of codecs needed for avi export
    //
    //==============================================================
    public class DRARIVEL_Exporter
    {
        /// <summary>
        /// The running exporter. The timer handler sets it to null once the export ends or fails,
        /// which makes later ticks do nothing.
        /// </summary>
        private IExporter _exporter = null;
        /// <summary>
        /// Polls the exporter every 1000 ms; it is started only after StartExport succeeds and is
        /// stopped by its own handler.
        /// </summary>
        private Timer progressTimer;
        private int progress = 0;
        private string errorMessage = "";
        private DateTime _startTime;
        private DateTime _endTime;
        private string _exportedPath;
        private string cameraNameString = "";
        private int _ExportFormat;

        /// <summary>
        /// Format numbers accepted by startExport and turned into labels by
        /// DBMediaExporterProgressEvent.ExportFormat.
        /// </summary>
        public static int DBFormat = 0;
        public static int AVIFormat = 1;
        public static int MKVFormat = 2;

        public event DBMediaExporterProgressEventHandler progressEventHandler;

        public string RecordingTime
        {
            get
            {
                // Both times are stored in UTC and formatted with the current culture, then joined
                // by a hyphen, for example a start at 08:00 UTC and an end at 08:05 UTC.
                return _startTime.ToString() + "-" + _endTime.ToString();
            }
        }

        public int Progress
        {
            get { return this.progress; }
            set { this.progress = value; }
        }

        public string ExportedPath
        {
            get { return _exportedPath; }
        }

        //
        // getCodecListFor - use this if you need to present a list of codecs to the end user
        //
        public static string[] getCodecListFor(int width, int height)
        {
            // Builds a throwaway AVI exporter with the requested frame size, because the codec
            // list is read from an initialized exporter; EndExport releases it before the list is
            // returned.
            AVIExporter e = new VideoOS.Platform.Data.AVIExporter();
            e.Width = width;
            e.Height = height;
            e.Filename = "test.avi";
            
            e.Init();
            e.Path = "";
            string[] codecs = e.CodecList;
            e.EndExport();

            return codecs;
        }
        public DRARIVEL_Exporter()
            : base()
        {
            progressTimer = new Timer(1000); 
            progressTimer.Elapsed += new System.Timers.ElapsedEventHandler(progressTimer_Elapsed);

            // Initializes the SDK export environment when the instance is created, before
            // startExport builds any exporter.
            VideoOS.Platform.SDK.Export.Environment.Initialize(); // Used for initialization
        }

        public string CameraName
        {
            get
            {
                return cameraNameString;
            }
        }
        //
        // startExport - use this to start export information
        //
        //      exportPath should be an existing folder
        //
        public void startExport(List<Item> cameraList, DateTime startTime, DateTime endTime, string exportedPath, string filename, bool zipCompress, bool encrypt, string password, int exportFormat,
            bool includePlayer, int width, int height, int frameRate, string codec)
        {
            _ExportFormat = exportFormat;
            _exportedPath = exportedPath;
            cameraNameString = "";
            // The range is converted to UTC both here and where it is passed to StartExport; for
            // example, 10:00 local at UTC+2 becomes 08:00 UTC.
            _startTime = startTime.ToUniversalTime();
            _endTime = endTime.ToUniversalTime();
            List<Item> _selectedMicList = new List<Item>();
            List<Item> _selectedMetadataList = new List<Item>();
            string path = exportedPath;
            errorMessage = "";

            foreach (Item i in cameraList)
            {
                // Audio comes from each camera's related items: microphones and speakers go to the
                // audio list, and metadata items go to their own list.
                foreach (Item rel in i.GetRelated())
                {
                    if (rel.FQID.Kind == Kind.Microphone || rel.FQID.Kind == Kind.Speaker)
                    {
                        _selectedMicList.Add(rel);
                    }
                    else if (rel.FQID.Kind == Kind.Metadata)
                    {
                        _selectedMetadataList.Add(rel);
                    }
                }
            }
            // On a server of type XPE only microphones are kept, so speakers are removed. ToList
            // iterates over a copy, which allows removal from the list inside the loop.
            if(EnvironmentManager.Instance.MasterSite.ServerId.ServerType == "XPE" )
            {
                foreach(var r in _selectedMicList.ToList())
                {
                    if(r.FQID.Kind != Kind.Microphone)
                    {
                        _selectedMicList.Remove(r);
                    }
                }
            }

            if (_ExportFormat == 0)
            {
                // DB export has signing turned off. Encryption adds AES-128 with the given
                // password, and compression and the bundled player are applied as requested.
                _exporter = new DBExporter(true);
                ((DBExporter)_exporter).SignExport = false;
                if (encrypt)
                {
                    ((DBExporter)_exporter).Encryption = true;
                    ((DBExporter)_exporter).EncryptionStrength = EncryptionStrength.AES128;
                    ((DBExporter)_exporter).Password = password;
                }
                if (zipCompress)
                {
                    ((DBExporter)_exporter).Compression = true;
                }
                ((DBExporter)_exporter).IncludePlayer = includePlayer;
            }
            else if (_ExportFormat == 1)
            {
                // AVI export uses the filename, codec, frame size and frame rate, while MKV below
                // takes only the filename.
                _exporter = new AVIExporter();
                ((AVIExporter)_exporter).Filename = filename;
                ((AVIExporter)_exporter).Codec = codec;
                ((AVIExporter)_exporter).Width = width;
                ((AVIExporter)_exporter).Height = height;
                ((AVIExporter)_exporter).FrameRate = frameRate;
            }
            else if (_ExportFormat == 2)
            {
                _exporter = new MKVExporter();
                ((MKVExporter)_exporter).Filename = filename;
            }
            
            // Init comes first; then the path, cameras and audio are set, and StartExport gets the
            // UTC range.
            _exporter.Init();
            _exporter.Path = path;
            _exporter.CameraList = cameraList;
            
            _exporter.AudioList = _selectedMicList;
            // If StartExport returns false, the timer never starts, so this call raises no
            // progress event.
            if (_exporter.StartExport(startTime.ToUniversalTime(), endTime.ToUniversalTime()))
            {
                progressTimer.Start();
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so subscribers are called
        /// off the UI thread.
        /// </summary>
        private void progressTimer_Elapsed(object sender, ElapsedEventArgs e)
        {

            if (_exporter != null)
            {
                int lastError = _exporter.LastError;

                progress = _exporter.Progress;

                string lastErrorString = _exporter.LastErrorString;
                // Negative progress or a nonzero error ends the export as failed, and progress of
                // 100 or more ends it as done. In both cases the timer stops, EndExport runs and
                // the exporter is dropped.
                if (progress < 0 || lastError != 0)
                {
                    progressTimer.Stop();
                    _exporter.EndExport();
                    _exporter = null;

                }
                else if (progress >= 100)
                {
                    progressTimer.Stop();
                    _exporter.EndExport();
                    _exporter = null;
                }
                     

                // The event is still raised on the final tick, so subscribers see the 100 or the
                // failure; the reference object is always null.
                if (progressEventHandler != null)
                    progressEventHandler(this,
                        new DBMediaExporterProgressEvent(
                            progress,
                            lastError != 0,
                            lastErrorString,
                            _ExportFormat,
                            null, _exportedPath
                            ));
            }

        }
    }
}
