namespace VideoOS.RemoteClient.Application.Data.Export.Formats {
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows;

    using Common;

    using Microsoft.Extensions.Logging;

    using VideoOS.AVIExporterClient;
    using VideoOS.Common.Definition;
    using VideoOS.UI.Common.WPF.Utils.MessageBox;
    using VideoOS.Shared;

    /// <summary>
    /// Class containing
    /// * What codecs are available
    /// * Precedence of codecs to prefer and
    /// * Info for each codec.
    /// Does not support multiple simultaneous instantiations!
    /// </summary>
    public class AviCodecHelper {
        /// <summary>
        /// Tries Cinepak, Intel IYUV, then Microsoft Video 1, each matched on its exact
        /// description, and otherwise takes the first listed codec. Passing null config leaves each
        /// codec's stored options unchanged.
        /// </summary>
        public AviCodecViewModel PreferredCodec {
            get {
                // Cinepak has great quality/bandwidth ratio so if it is there...
                var codec = GetCodecByName("Cinepak Codec by Radius", null);

                if (codec != null)
                    return codec;

                // IYUV (Indeo codec) seems to be able to compress well
                codec = GetCodecByName("Intel IYUV codec", null);

                if (codec != null)
                    return codec;

                // Microsoft Video 1 is often a bit better quality/bandwidth than No compression so...
                codec = GetCodecByName("Microsoft Video 1", null);
                if (codec != null)
                    return codec;

                // No compression?! Ugh! Meaning the output is raw RGB24.
                // Return first instance!
                return AllCodecs[0];
            }
        }

        public ReadOnlyCollection<AviCodecViewModel> AllCodecs => new ReadOnlyCollection<AviCodecViewModel>(_codecs);

	    private readonly List<AviCodecViewModel> _codecs = new List<AviCodecViewModel>();

	    /// <summary>
	    /// Lists the installed video codecs once. Codecs whose description exactly matches an entry
	    /// in the semicolon-separated DoNotOfferCodecs setting are left out.
	    /// </summary>
	    public AviCodecHelper() {
            try {
                using (var aviExportClient = new AVIExportClient()) {
                    var codecs = aviExportClient.GetPossibleVideoCodecs(0, 0);

                    // Create the view models
	                List<string> configRemovedCodecs = new List<string>();
	                try {
		                // If reading the setting throws, the finally block still adds every codec
		                // unfiltered. The exception then reaches the catch-all below.
		                configRemovedCodecs = new List<string>(ClientApplicationConfiguration.DoNotOfferCodecs.Split(';'));
	                } finally {
		                foreach (var codec in codecs) {
			                if (!configRemovedCodecs.Contains(codec.Description)) {
				                _codecs.Add(new AviCodecViewModel(codec));
			                }
		                }
	                }
                }
            } catch (AVIExportClient.FatalCodecEnumerationException ex) {
	            string msg;

                // The exception text is passed as an extra format argument only when it has
                // content.
                if (string.IsNullOrWhiteSpace(ex.Message)) {
                    msg = string.Format(CultureInfo.CurrentCulture, resources.Strings.AVICodecFaultExceptionGeneral,
                        Controllers.OemResourceController.Instance.ProductNameString);
                } else {
                    msg = string.Format(CultureInfo.CurrentCulture, resources.Strings.AVICodecFaultExceptionGeneral,
                        Controllers.OemResourceController.Instance.ProductNameString, ex.Message);
                }

                WpfMessageBox.Show(System.Windows.Application.Current.MainWindow, msg, resources.Strings.AVICodecFaultTitle,
                    WpfMessageBoxButton.OK, WpfMessageBoxImage.Error);
                global::VideoOS.RemoteClient.Application.Application.Logger.LogError("{ErrorMessage}", msg);
                // A fatal enumeration error ends the process with exit code 1 after the message is
                // shown and logged.
                Environment.Exit(1);
            } catch {
	            // ignored
            }
        }

        /// <summary>
        /// Get an instance of the codec that has the matching description
        /// </summary>
        /// <param name="codecName">Description of the codec</param>
        /// <param name="configData">Optional configuration data to use for the codec</param>
        /// <returns>The codec if found, otherwise null</returns>
        public AviCodecViewModel GetCodecByName(string codecName, byte[] configData) {
            // The match is exact and case-sensitive. A non-null configData overwrites the options
            // of the shared instance, so every holder of this codec sees the new options.
            foreach (var codec in _codecs) {
                if (codec.Name.Equals(codecName)) {
                    if (configData != null) {
                        codec.NativeCodec.CompressorOptions = configData;
                    }
                    
                    return codec;
                }
            }
            
            return null;
        }
    }
}
