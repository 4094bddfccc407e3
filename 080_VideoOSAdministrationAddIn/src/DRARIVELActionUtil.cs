/*
 * Builds the picker link for one side of a filter-driven rule action from a list of kind filters.
 * ConstructLinkParameter walks the filters and maps each built-in kind through
 * ConvertKindToPickerType, and through ConvertKindToDeviceType for device kinds, until it settles
 * on a single picker type. Any kind that is not built in selects the DRARIVEL picker instead.
 * Mixed kinds, an empty list or an unsupported kind raise DRARIVELException inside the try, and
 * the exception is logged and turned into an empty DRARIVEL picker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration.Rule;
using VideoOS.Platform;
using VideoOS.Administration.AddIn.Properties;

namespace VideoOS.Administration.AddIn
{
    class DRARIVELActionUtil
    {
        /// <summary>
        /// A failure never escapes: any DRARIVELException is logged and an empty extension picker
        /// showing a cannot-show text is returned.
        /// </summary>
        internal static LinkParameter ConstructLinkParameter(string name, IEnumerable<DRARIVELFilter> drarivelFilters, string defaultText, bool nonSpecificDevicesAllowed)
        {
            // Stays null until the first filter is seen, and every later filter must then agree
            // with it.
            PickerType? returnPickerType = null;
            try
            {
                // Collects one device type name for each device-kind filter, in filter order, so a
                // repeated kind adds its name again.
                List<string> builtInDeviceTypes = new List<string>();

                foreach (DRARIVELFilter drarivelFilter in drarivelFilters)
                {
                    // Each built-in kind maps to a concrete picker. For example, Camera and
                    // Microphone both map to Devices and are accepted together, but Camera
                    // followed by Server gives Devices and then Server, which throws.
                    if (VideoOS.Platform.UI.Util.IsBuiltInKind(drarivelFilter.Kind))
                    {
                        PickerType pickerType = ConvertKindToPickerType(drarivelFilter.Kind);
                        if (returnPickerType != null && returnPickerType != pickerType)
                            throw new DRARIVELException("cannot mix drarivel kinds and built-in device types in same drarivel action definition.");
                        returnPickerType = pickerType;
                        // This point is reached only for kinds that mapped to Devices, and
                        // ConvertKindToDeviceType has a name for every such kind.
                        if (returnPickerType == PickerType.Devices)
                            builtInDeviceTypes.Add(ConvertKindToDeviceType(drarivelFilter.Kind));
                    }
                    else
                    {
                        // Any extension-defined kind forces the Drarivel picker, so it cannot be
                        // combined with any built-in kind.
                        if (returnPickerType != null && returnPickerType != PickerType.DRARIVEL)
                            throw new DRARIVELException("cannot mix drarivel kinds and built-in device types in same drarivel action definition.");
                        returnPickerType = PickerType.DRARIVEL;
                    }
                }

                // An empty filter list leaves the type null.
                if (returnPickerType == null)
                    throw new DRARIVELException("Unsupported configuration: No kind defined in a drarivel rule action");

                if (returnPickerType == PickerType.DRARIVEL)
                    return new LinkParameter(PickerType.DRARIVEL, new PickerParameterDRARIVEL(drarivelFilters), defaultText);

                // For example, filters Camera and Microphone give the device types ["Camera",
                // "AudioInput"]. The flag nonSpecificDevicesAllowed goes into two argument
                // positions and its negation into a third, so source and destination links get
                // opposite values there.
                if (returnPickerType == PickerType.Devices)
                    return new LinkParameter(PickerType.Devices,
                                             new PickerParameterDevices(
                                                builtInDeviceTypes.ToArray(),
                                                nonSpecificDevicesAllowed,
                                                false,
                                                false, false,
                                                nonSpecificDevicesAllowed,
                                                !nonSpecificDevicesAllowed,
                                                false)
                                             , defaultText);

                if (returnPickerType == PickerType.Server)
                    return new LinkParameter(PickerType.Server, defaultText);

                if (returnPickerType == PickerType.Event)
                    return new LinkParameter(PickerType.Event, defaultText);

                throw new DRARIVELException("Unsupported DRARIVELFilter defined");
            }
            catch (DRARIVELException drarivelException)
            {
                // The action name prefixes the message, so the failing definition can be found in
                // the log.
                EnvironmentManager.Instance.Log(true, "RuleAction", name + ": " + drarivelException.Message);
                // The fallback link has no filters and shows the cannot-show text as its default,
                // so the caller still gets a usable link.
                return new LinkParameter(PickerType.DRARIVEL, new PickerParameterDRARIVEL(new DRARIVELFilter[0]), RuleResources.CanNotShowRule);
            }
        }

        /// <summary>
        /// Maps a built-in kind to the picker that can select it: Server to the server picker,
        /// TriggerEvent to the event picker, and the six device kinds to the devices picker. Any
        /// other kind throws DRARIVELException, which ConstructLinkParameter catches.
        /// </summary>
        internal static PickerType ConvertKindToPickerType(Guid kind)
        {
            if (kind == Kind.Camera)
                return PickerType.Devices;

            if (kind == Kind.Metadata)
                return PickerType.Devices;

            if (kind == Kind.Microphone)
                return PickerType.Devices;

            if (kind == Kind.Speaker)
                return PickerType.Devices;

            if (kind == Kind.Server)
                return PickerType.Server;

            if (kind == Kind.InputEvent)
                return PickerType.Devices;

            if (kind == Kind.Output)
                return PickerType.Devices;

            if (kind == Kind.TriggerEvent)
                return PickerType.Event;

            throw new DRARIVELException("Unsupported built-in kind for rule action");
        }

        /// <summary>
        /// Gives the device type name for each kind that ConvertKindToPickerType maps to Devices.
        /// Server and TriggerEvent have no entry here and reach the throw.
        /// </summary>
        internal static string ConvertKindToDeviceType(Guid kind)
        {
            if (kind == Kind.Camera)
                return "Camera";

            if (kind == Kind.Metadata)
                return "Metadata";

            if (kind == Kind.Microphone)
                return "AudioInput";

            if (kind == Kind.Speaker)
                return "AudioOutput";

            if (kind == Kind.InputEvent)
                return "Input";

            if (kind == Kind.Output)
                return "Output";

            throw new DRARIVELException("Unsupported device type - " + kind);
        }
    }
}
