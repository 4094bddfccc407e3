/*
 * Builds the list of AVI codecs that the exporter library offers, minus any that the export
 * settings exclude, logs it, and picks a preferred codec from it. The singleton's constructor runs
 * InitCodecList, then PrintCodecList, then InitPrefferedCodec, in that order.
 * InitFromConfigSettings later rebuilds the list and, if the settings name a codec that is in it,
 * makes that codec the preferred one. Every step logs its exceptions instead of throwing them, so
 * a failure leaves the list or PrefferedCodec as they were (an empty list and null at first).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.Export.Helpers
{
    internal class AviCodecList
    {
        private List<string> _aviCodecs = new List<string>();

        /// <summary>
        /// Candidates in order of preference; the first one found in the available list wins.
        /// </summary>
        private readonly List<string> _prefferableCodecs = new List<string>()
                                                               {
                                                                   "Cinepak Codec by Radius",
                                                                   "Intel IYUV codec",
                                                                   "Microsoft Video 1"
                                                               };
        
        private AviCodecList()
        {
            InitCodecs();
        }

        /// <summary>
        /// Initialised when the type is first used, so the codec probe runs then, once per process.
        /// </summary>
        public static AviCodecList Instance = new AviCodecList();

        public string PrefferedCodec { get; private set; }

        /// <summary>
        /// Changes PrefferedCodec only if the codec is in the current list; an unknown name keeps
        /// the previous choice.
        /// </summary>
        private void SetCodec(string codec)
        {
            InitPrefferedCodec(new string[] { codec });
        }

        private void InitCodecs()
        {
            InitCodecList();
            PrintCodecList();
            InitPrefferedCodec(_prefferableCodecs);
        }

        private void InitCodecList()
        {
            try
            {
                // A throwaway exporter with a random file name is created only to read its
                // CodecList, and then it is ended.
                var aviExporter = new AVIExporter {Filename = Guid.NewGuid().ToString()};
                aviExporter.Init();
                aviExporter.Path = "";
                var codecsFromLibary = aviExporter.CodecList;
                var codecsRemoved = ExportManager.Instance.Settings.DoNotOfferCodecs;

                // Except uses set semantics, so it drops duplicates as well as excluded names:
                // library {A, B, B, C} minus {B} gives {A, C}.
                _aviCodecs = codecsFromLibary.Except(codecsRemoved).ToList();
                aviExporter.EndExport();
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "AviCodecList.InitCodecList");
            }
        }

        private void PrintCodecList()
        {
            try
            {
                Log.Instance.LogInformation("AviCodecList.PrintCodecList, Start Codec List");
                foreach (string codec in _aviCodecs)
                {
                    Log.Instance.LogInformation(
                        "AviCodecList.PrintCodecList {AviCodec}", codec);
                }

                Log.Instance.LogInformation("AviCodecList.PrintCodecList, End Codec List");
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "AviCodecList.InitCodecList");
            }
        }

        /// <summary>
        /// Walks the candidates in order and stops at the first one present; if none match,
        /// PrefferedCodec stays unchanged.
        /// </summary>
        private void InitPrefferedCodec(IEnumerable<string> prefferableCodecs)
        {
            try
            {
                foreach (string codec in prefferableCodecs)
                {
                    if (_aviCodecs.Contains(codec))
                    {
                        PrefferedCodec = codec;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "AviCodecList.InitPrefferedCodec");
            }
        }

        /// <summary>
        /// Returns the internal list instance itself, not a copy.
        /// </summary>
        public IEnumerable<string> GetCodecList()
        {
            return _aviCodecs;
        }

        /// <summary>
        /// Refreshes the codec list from the library and settings; a null settings dictionary or a
        /// missing "ExportsAviCodec" key keeps the current preferred codec.
        /// </summary>
        public void InitFromConfigSettings(Dictionary<string, string> settings)
        {
            Log.TraceBegin(Log.Instance);

            try
            {
                InitCodecList();

                if(settings != null && settings.ContainsKey("ExportsAviCodec"))
                    SetCodec(settings["ExportsAviCodec"]);
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "InitFromConfigSettings");
            }

            Log.TraceEnd(Log.Instance);
        }

    }
}
