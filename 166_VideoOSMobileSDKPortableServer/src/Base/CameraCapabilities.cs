/*
 * Camera capability flags parsed from a device parameter dictionary. The base class parses the
 * streaming flags and clears and refills the stored dictionary, then this class reads six
 * camera-specific keys and copies all parameters again.
 */
using System.Collections.Generic;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public class CameraCapabilities : StreamingDeviceCapabilities, ICameraCapabilities
    {
        public CameraCapabilities()
        {
            InitDefaultValues();
        }

        private void InitDefaultValues()
        {
            PtzEnabled = false;
            GetPresetsEnabled = false;
            ExportAviEnabled = false;
            ExportDatabaseEnabled = false;
            ExportJpegEnabled = false;
            GetSequencesEnabled = false;
        }

        public bool PtzEnabled { get; private set; }

        public bool GetPresetsEnabled { get; private set; }

        public bool ExportAviEnabled { get; private set; }

        public bool ExportDatabaseEnabled { get; private set; }

        public bool ExportJpegEnabled { get; private set; }

        public bool GetSequencesEnabled { get; private set; }

        /// <summary>
        /// Each flag keeps its current value when its key is missing, so a second call leaves
        /// earlier flags in place; a present key is true only for the exact value "Yes", so "yes"
        /// or "True" gives false.
        /// </summary>
        public override void InitFromCommand(Dictionary<string, string> deviceParams)
        {
            base.InitFromCommand(deviceParams);

            PtzEnabled = CapabilitiesHelper.ExtractBool(deviceParams, "PTZ", PtzEnabled);
            GetPresetsEnabled = CapabilitiesHelper.ExtractBool(deviceParams, "Preset", GetPresetsEnabled);
            ExportAviEnabled = CapabilitiesHelper.ExtractBool(deviceParams, "ExportAvi", ExportAviEnabled);
            ExportDatabaseEnabled = CapabilitiesHelper.ExtractBool(deviceParams, "ExportDatabase", ExportDatabaseEnabled);
            ExportJpegEnabled = CapabilitiesHelper.ExtractBool(deviceParams, "ExportJpeg", ExportJpegEnabled);
            GetSequencesEnabled = CapabilitiesHelper.ExtractBool(deviceParams, "Sequences", GetSequencesEnabled);

            // Writes every parameter, not only the known keys, into the stored dictionary that
            // Capabilities hands out copies of.
            CapabilitiesHelper.CopyDictionary(deviceParams, _capabilities);
        }
    }
}
