using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Export.Formats.resources;
using VideoOS.Utilities.AviManager;
using VideoOS.UI.Common.WPF.Utils.MessageBox;

using System.Configuration;
using VideoOS.Common.Configuration;

using WpfMessageBox = VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox;
using Microsoft.Extensions.Logging;


namespace VideoOS.RemoteClient.Application.UI.Export.Formats
{
    /// <summary>
    /// A class representing the installed video codecs that can be used when exporting video to avi video.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class AviCodecHelper
    {
        /// <summary>
        /// Get the preferred codec from the list of codecs.
        /// </summary>
        public AviCodecViewModel PreferredCodec
        {
            // Codecs are tried in a fixed order of preference and matched by exact description
            // text, and the first installed one wins.
            get
            {
                // Cinepak, Indeo, MSVC
                var returnCodec = GetCodecByName("Cinepak Codec by Radius", null);
                if (returnCodec != null) return returnCodec;

                returnCodec = GetCodecByName("Intel IYUV codec", null);
                if (returnCodec != null) return returnCodec;

                returnCodec = GetCodecByName("Microsoft Video 1", null);
                if (returnCodec != null) return returnCodec;

                // When none of the preferred codecs is installed, the first enumerated codec is
                // returned; this throws if the list is empty, for example after enumeration
                // failed.
                return AllCodecs[0];

            }
        }

        /// <summary>
        /// Gets all installed codecs.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public ReadOnlyCollection<AviCodecViewModel> AllCodecs => new ReadOnlyCollection<AviCodecViewModel>(_codecs);

        // Find the installed codecs using the system tool in the AVIExportClient
        private List<AviCodecViewModel> _codecs = new List<AviCodecViewModel>();

        /// <summary>
        /// Initializes a new instance of the <see cref="AviCodecHelper"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public AviCodecHelper()
        {
            // Defend against bad installed codecs that destabilizes Control
            try
            {
                // The export client is disposed when enumeration ends, including when an exception
                // is thrown.
                using (var aviExporter = new AVIExporterClient.AVIExportClient())
                {
                    // Codecs are enumerated once here, so the list does not reflect codecs
                    // installed or removed later.
                    var codecs = aviExporter.GetPossibleVideoCodecs(0, 0);

                    // Remove any codecs that was added in the app.config and might cause faults
                    var doNotOfferCodecs = new List<string>();
                    try
                    {
                        // The setting is a semicolon separated list of codec descriptions matched
                        // exactly and case-sensitively, for example "A;B" excludes codecs
                        // described as "A" or "B"; an empty setting splits into a single empty
                        // entry.
                        doNotOfferCodecs = new List<string>(ConfigurationManager.AppSettings.GetStringValueOrDefault("DoNotOfferCodecs", "").Split(';'));
                    }
                    finally
                    {
                        // This runs in finally, so codecs are still added even when reading the
                        // exclusion setting throws; then the list is empty and nothing is
                        // excluded.
                        foreach(var p in codecs)
                        {
                            if (!doNotOfferCodecs.Contains(p.Description))
                            {
                                _codecs.Add(new AviCodecViewModel(p));
                            }
                        }
                    }
                }
            }
            // Fatal codec fault, cannot export video at all, stop application
            catch (AVIExporterClient.AVIExportClient.FatalCodecEnumerationException e)
            {
                string message;
                if (String.IsNullOrWhiteSpace(e.Message))
                {
                    // The same format string is used in both branches; here it gets only the
                    // product name, and below the exception text is passed as an extra argument.
                    message = String.Format(CultureInfo.CurrentCulture, Strings.AVICodecFaultExceptionGeneral, Controllers.OemResourceController.Instance.ProductNameString);
                }
                else
                {
                    message = String.Format(CultureInfo.CurrentCulture, Strings.AVICodecFaultExceptionGeneral, Controllers.OemResourceController.Instance.ProductNameString, e.Message);
                } 
                WpfMessageBox.Show(Application.ControllerManager.ApplicationController.ControlOnUiThread.Handle, message, Strings.AVICodecFaultTitle, WpfMessageBoxButton.OK, VideoOS.Common.Definition.WpfMessageBoxImage.Warning);
                Application.Logger.LogError(message);
                // A fatal enumeration fault terminates the whole process after the warning is
                // shown and logged.
                Environment.Exit(1);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Get the avi codec with the unique name.
        /// </summary>
        /// <param name="codecName">The unique name of the codec.</param>
        /// <param name="configData">The configuration data associated with the codec. Can be null.</param>
        /// <returns></returns>
        public AviCodecViewModel GetCodecByName(string codecName, byte[] configData)
        {
            foreach(var p in _codecs)
            {
                // Name matching is exact and ordinal; the first match is returned.
                if(p.Name.Equals(codecName))
                {
                    // A non-null configData overwrites the compressor options on the shared codec
                    // instance, so every holder of this view model sees the change.
                    if (configData != null)
                        p.NativeCodec.CompressorOptions = configData;
                    return p;
                }
            }
            return null;
        }
    }
}
