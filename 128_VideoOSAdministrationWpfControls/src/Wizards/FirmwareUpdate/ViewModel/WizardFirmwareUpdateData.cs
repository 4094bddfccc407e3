using System;
using System.Collections.Generic;
using System.Windows.Threading;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.ViewModel
{
    /// <summary>
    /// Data shared between the pages in the wizard.
    /// </summary>
    internal class WizardFirmwareUpdateData
    {
        public WizardFirmwareUpdateData(IFirmwareUpdateHandler handler, Dispatcher dispatcher)
        {
            Handler = handler;
            Dispatcher = dispatcher;
        }

        internal WizardFirmwareUpdateData(WizardFirmwareUpdateData other)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }

            // The copy is filled under its own lock; the source object is read without taking its
            // lock.
            lock (SynchronizationObject)
            {
                // Only these properties are copied over.
                this.Handler = other.Handler;
                this.Dispatcher = other.Dispatcher;

                foreach (var hardware in other.SelectedHardware)
                {
                    this.SelectedHardware.Add(hardware);
                }

                this.HasAnyFirmwareBeenUpdated = other.HasAnyFirmwareBeenUpdated;
                // RequestedOperations is shared by reference, not copied.
                this.RequestedOperations = other.RequestedOperations;
            }
        }

        /// <summary>
        /// Gets the synchronization object that can be used to synchronize read/write access
        /// to the individual properties in this data object.
        /// </summary>
        public readonly object SynchronizationObject = new object();

        /// <summary>
        /// Gets the handler used to update the firmware.
        /// </summary>
        public IFirmwareUpdateHandler Handler { get; }

        /// <summary>
        /// Gets the <see cref="Dispatcher"/> passed to the wizard data.
        /// </summary>
        public Dispatcher Dispatcher { get; }

        /// <summary>
        /// Gets the set of selected hardware records.
        /// </summary>
        public readonly HashSet<HardwareObjectDetails> SelectedHardware =
            new HashSet<HardwareObjectDetails>();

        /// <summary>
        /// Gets or sets a value indicating that the firmware has been updated for at least
        /// one of the selected devices. This value is set regardless of the final firmware
        /// operation status reported to the user (which means this value may be set in cases
        /// when the firmware update did not succeed for all the devices).
        /// The value is only populated once the firmware upgrade operation is completed.
        /// </summary>
        public bool? HasAnyFirmwareBeenUpdated;

        /// <summary>
        /// Gets or set the operations selected by the user.
        /// </summary>
        public FirmwareUpdateOperations RequestedOperations;
    }
}
