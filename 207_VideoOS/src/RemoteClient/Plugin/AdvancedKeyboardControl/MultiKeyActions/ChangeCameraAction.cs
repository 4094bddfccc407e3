using System;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Plugin.AdvancedKeyboardControl.Properties;

namespace VideoOS.RemoteClient.Plugin.AdvancedKeyboardControl.MultiKeyActions
{
    /// <summary>
    /// A implementation of IMultiKeyAction that allows changing the camera in the selected viewitem.
    /// </summary>
    internal class ChangeCameraAction : MultiKeyActionBase
    {
        /// <summary>
        /// Digits typed after the start key, or a single "/" when the start key is pressed twice;
        /// cleared on each start.
        /// </summary>
        private string _enteredShortcut = "";
        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeCameraAction"/> class.
        /// </summary>
        public ChangeCameraAction([NotNull]IControllerManager controllerManager) : base(controllerManager)
        {
        }

        /// <summary>
        /// Indicate if this keypress should start the action.
        /// </summary>
        /// <param name="keyChar">The key character.</param>
        /// <returns>TRUE if start key is pressed.</returns>
        public override bool IsStartKey(char keyChar)
        {
            if (keyChar == '/')
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts the action.
        /// </summary>
        /// <param name="keyChar">The key char of the key that started the action.</param>
        /// <returns>True if start was handled.</returns>
        public override bool StartAction(char keyChar)
        {
            _enteredShortcut = "";
            return false;
        }

        /// <summary>
        /// Keys the pressed.
        /// </summary>
        /// <param name="keyChar">The key char of the key that was pressed.</param>
        /// <returns>
        /// <c>true</c> if the key is acceptable; otherwise, <c>false</c>.
        /// </returns>
        public override bool KeyPressed(char keyChar)
        {
            // Any modifier other than Shift ends the sequence without running it; Shift alone is
            // allowed because some layouts need it to type "/" or digits.
            if (Control.ModifierKeys != Keys.None && Control.ModifierKeys!=Keys.Shift)
            {
                return true;
            }
            if (keyChar == '\r') // ENTER
            {
                this.ExecuteAction();
                return true;
            }
            // The check runs before the digit is appended, so at most 12 characters are kept, e.g.
            // 11 digits accepted, then the next key ends the sequence.
            if (_enteredShortcut.Length > 10) // No more than 10 digits and max 1 '/'. 4 is really needed.
            {
                return true;
            }
            if ((keyChar >= '0') && (keyChar <= '9'))
            {
                // After "/" a digit ends the sequence without running it, so "//" followed by
                // digits never becomes a shortcut.
                if (_enteredShortcut.Equals("/")) //'/0' is not valid.
                {
                    return true;
                }
                _enteredShortcut += Convert.ToString(keyChar, CultureInfo.InvariantCulture);
                return false;
            }
            if (keyChar == '/') 
            {
                // A second "/" is accepted only as the first character, so the input "//" then
                // Enter reloads cameras; a "/" after digits ends the sequence.
                if (_enteredShortcut == string.Empty)
                {
                    _enteredShortcut += Convert.ToString(keyChar, CultureInfo.InvariantCulture);
                    return false;
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// Runs on Enter: "/" reloads cameras, an empty entry restores the item's default camera,
        /// and digits pick the camera whose shortcut matches exactly.
        /// </summary>
        private void ExecuteAction()
        {
            var viewSelection = ControllerManager.ApplicationController.GlobalViewSelection;

            VideoOS.Shared.ServerAPI.Camera camera = null;
            CameraViewItem cameraViewItem = null;
            int itemIndex = -1;

            if (_enteredShortcut.Equals("/"))
            {
                // '/': Reload camera settings from the server.
                ActionsManager.Invoke(typeof(ReloadCameraViewItems));
                return;
            }

            // Only camera items can be switched; any other selected item makes Enter do nothing.
            cameraViewItem = viewSelection.SelectedViewItem as CameraViewItem;
            if (cameraViewItem == null)
            {
                return;
            }

            // The loop finds the item's position in the selected view, because the camera change
            // is addressed by index.
            for (int i=0; i< viewSelection.SelectedView.ViewItems.Count;i++)
            {
                if (cameraViewItem == viewSelection.SelectedView.ViewItems[i])
                {
                    itemIndex = i;
                }
            }
            if (itemIndex < 0)
            {
                return;
            }

            if (_enteredShortcut==string.Empty)
            {
                // Get factory default name of the selected viewitem's camera.
                camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraViewItem.DefaultCameraId);
            }
            else
            {
                // Find the camera with the set shortcut.
                foreach (var cam in ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllCameras)
                {
                    // The comparison is an exact string match, so "07" does not match a shortcut
                    // of "7"; the first camera that matches wins.
                    if (_enteredShortcut.Equals(cam.Shortcut))
                    {
                        camera = cam;
                        break;
                    }
                }
            }

            // An unknown shortcut or a default camera that cannot be found leaves the item
            // unchanged without any message.
            if (camera == null)
            {
                return;
            }

            ActionsManager.Invoke(typeof(SetCameraViewItemCameraAction), new object[] {itemIndex, camera.DeviceId.ToString()});

            return;
        }
    }
}
