using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;

using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PropertiesPanel
{
    /// <summary>
    /// View model class handling the <see cref="SelectBoundingBoxProvidersControl"/> control.
    /// </summary>
    public class SelectBoundingBoxProvidersViewModel : IDialogViewModel
    {
        /// <summary>
        /// Command to pressed when pressing the OK button on the <see cref="SelectBoundingBoxProvidersControl"/> control.
        /// </summary>
        public ICommand OkCommand { get; }

        /// <summary>
        /// Command to pressed when pressing the cancel button on the <see cref="SelectBoundingBoxProvidersControl"/> control.
        /// </summary>
        public ICommand CancelCommand { get; }

        /// <summary>
        /// Command to pressed when pressing the help button on the <see cref="SelectBoundingBoxProvidersControl"/> control.
        /// </summary>
        public ICommand HelpCommand { get; }

        /// <summary>
        /// Metadata devices included or disabled will be returned as part of this content, available when pressing the OK button on the <see cref="SelectBoundingBoxProvidersControl"/> control.
        /// </summary>
        public ReadOnlyCollection<BoundingBoxProviderData> Providers { get; }

        /// <summary>
        /// All disabled metadata devices will be returned as part of this content, available when pressing the OK button on the <see cref="SelectBoundingBoxProvidersControl"/> control.
        /// </summary>
        public ReadOnlyCollection<Guid> DisabledProviders
        {
            get
            {
                // A new wrapper over the live list is made on each read; it reflects later changes
                // to the list and shows the result set by OnOk.
                return new ReadOnlyCollection<Guid>(_disabledProviders);
            }
        }

        private List<Guid> _disabledProviders = new List<Guid>();

        /// <summary>
        /// Event handler to call when dialog is requested to be closed.
        /// </summary>
        public event ClosingDialogEventHandler ClosingRequested = (a, b) => { };

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="disabledProviders">A list of metadata device IDs being disabled already.</param>
        /// <param name="metadataDevices">A list of available metadata devices.</param>
        public SelectBoundingBoxProvidersViewModel(ICollection<Guid> disabledProviders, IList<MetadataDevice> metadataDevices)
        {
            List<BoundingBoxProviderData> l = new List<BoundingBoxProviderData>();
            foreach (MetadataDevice metadataDevice in metadataDevices)
            {
                BoundingBoxProviderData bb = new BoundingBoxProviderData
                {
                    Id = metadataDevice.DeviceId,
                    Name = metadataDevice.Name,
                    IsIncluded = !disabledProviders.Contains(metadataDevice.DeviceId),
                };
                l.Add(bb);
            }
            Providers = new ReadOnlyCollection<BoundingBoxProviderData>(l);

            // Disabled ids for devices that are not in the list are kept too, so until OK is
            // pressed the result matches the input exactly.
            _disabledProviders.AddRange(disabledProviders);

            OkCommand = new DelegateCommand(_ =>

            {
                OnOk();
            });

            CancelCommand = new DelegateCommand(_ =>
            {
                OnCamcel();
            });

            HelpCommand = new DelegateCommand(_ =>
            {
                OnHelp();
            });
        }

        /// <summary>
        /// This method is called whenever window is closing.
        /// </summary>
        public bool? OnClosing(bool? dialogResult, CancelEventArgs e)
        {
            // dialogResult will be true on OK and false/null on cancel, but we cannot prevent closing from
            //  here by returning false
            return dialogResult;
        }

        /// <summary>
        /// No action.
        /// </summary>
        public void OnActivated(IWindowContext windowContext) { }

        /// <summary>
        /// Shows help/documentation.
        /// </summary>
        private static void OnHelp()
        {
            ApplicationController.ShowHelp(HelpIndex.CameraVideoProperties);
        }

        /// <summary>
        /// Cancel operation and close the <see cref="SelectBoundingBoxProvidersControl"/> control.
        /// </summary>
        private void OnCamcel()
        {
            // dialogResult will be false:
            ClosingRequested(this, new ClosingDialogEventArgs(false));
        }

        /// <summary>
        /// Accepts any changes and close the <see cref="SelectBoundingBoxProvidersControl"/> control.
        /// </summary>
        private void OnOk()
        {
            // On OK the list is rebuilt only from the providers shown, so disabled ids for devices
            // that are no longer listed are dropped.
            _disabledProviders.Clear();
            // update the enabled/diabled state
            foreach (BoundingBoxProviderData bb in Providers)
            {
                if (bb.IsIncluded == false)
                {
                    _disabledProviders.Add(bb.Id);
                }
            }

            // True becomes the dialog result, which the caller checks before saving
            // DisabledProviders.
            ClosingRequested(this, new ClosingDialogEventArgs(true));
        }
    }
}
