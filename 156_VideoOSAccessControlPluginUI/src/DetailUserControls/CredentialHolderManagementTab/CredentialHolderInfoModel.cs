/*
 * Loads one credential holder's name, roles, properties and picture from the
 * AccessControlSystemConfigurationManager singleton and exposes them as change-notifying
 * properties for WPF binding. The constructor wires the two picture commands. When it gets a
 * manager and a non-blank id, it loads the data at once, and UpdateCredentialHolderInformation can
 * be called again later to refresh. Selecting or deleting a picture checks admin edit rights,
 * sends the new image (or null) to the configuration manager and reloads on success. A static
 * helper scales an image file to fit a bounding box and re-encodes it as JPEG bytes, returning
 * null on any failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.AccessControl.Plugin.UI.ModalDialog;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.Data;
using static VideoOS.Platform.Util.SecurityAccess;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using Rectangle = System.Drawing.Rectangle;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.CredentialHolderManagementTab
{
    /// <summary>
    /// Each instance is tied to the holder id fixed at construction. The management tab builds a
    /// new instance on every selection change rather than retargeting an existing one.
    /// </summary>
    public class CredentialHolderInfoModel : INotifyPropertyChanged
    {
        public DelegateCommand SelectPictureCommand { get; private set; }
        public DelegateCommand DeletePictureCommand { get; private set; }
        /// <summary>
        /// Starting with an empty handler lets the setters raise the event without a null check,
        /// even when nothing is bound.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (a, b) => { };

        public AccessControlSystemManager AccessControlSystemManager { get; private set; }
        public string CredentialHolderId { get; private set; }

        /// <summary>
        /// All three Visibility fields start Hidden, so a model built without a manager or id shows
        /// neither details, loading text nor picture buttons.
        /// </summary>
        private Visibility __loadingTextVisibility = Visibility.Hidden;
        public Visibility LoadingTextVisibility
        {
            get { return __loadingTextVisibility; }
            set
            {
                // This setter and the ones below raise PropertyChanged only when the value
                // differs, so a refresh with equal strings or visibilities causes no rebinding.
                // For the picture and property list, a newly built object always counts as a
                // change.
                if (__loadingTextVisibility != value)
                {
                    __loadingTextVisibility = value;
                    PropertyChanged(this, new PropertyChangedEventArgs("LoadingTextVisibility"));
                }
            }
        }

        private Visibility __detailsVisibility = Visibility.Hidden;
        public Visibility DetailsVisibility
        {
            get { return __detailsVisibility; }
            set
            {
                if (__detailsVisibility != value)
                {
                    __detailsVisibility = value;
                    PropertyChanged(this, new PropertyChangedEventArgs("DetailsVisibility"));
                }
            }
        }

        private Visibility __modifyImageButtonsVisibility = Visibility.Hidden;
        public Visibility ModifyImageButtonsVisibility
        {
            get { return __modifyImageButtonsVisibility; }
            set
            {
                if (__modifyImageButtonsVisibility != value)
                {
                    __modifyImageButtonsVisibility = value;
                    PropertyChanged(this, new PropertyChangedEventArgs("ModifyImageButtonsVisibility"));
                }
            }
        }

        private string __credentialHolderName = string.Empty;
        public string CredentialHolderName
        {
            get { return __credentialHolderName; }
            set
            {
                if (__credentialHolderName != value)
                {
                    __credentialHolderName = value;
                    PropertyChanged(this, new PropertyChangedEventArgs("CredentialHolderName"));
                }
            }
        }

        private string __credentialHolderRoles = string.Empty;
        public string CredentialHolderRoles
        {
            get { return __credentialHolderRoles; }
            set
            {
                if (__credentialHolderRoles != value)
                {
                    __credentialHolderRoles = value;
                    PropertyChanged(this, new PropertyChangedEventArgs("CredentialHolderRoles"));
                }
            }
        }

        private ImageSource __credentialHolderPicture;
        public ImageSource CredentialHolderPicture
        {
            get { return __credentialHolderPicture; }
            set 
            {
                if (__credentialHolderPicture != value)
                {
                    __credentialHolderPicture = value;
                    PropertyChanged(this, new PropertyChangedEventArgs("CredentialHolderPicture"));
                }
            }
        }

        private IEnumerable<Property> __credentialHolderProperties;
        public IEnumerable<Property> CredentialHolderProperties
        {
            get { return __credentialHolderProperties; }
            set 
            { 
                if (__credentialHolderProperties != value)
                {
                    __credentialHolderProperties = value;
                    PropertyChanged(this, new PropertyChangedEventArgs("CredentialHolderProperties"));
                }
            }
        }

        public CredentialHolderInfoModel(AccessControlSystemManager accessControlSystemManager, string credentialHolderId)
        {
            AccessControlSystemManager = accessControlSystemManager;
            CredentialHolderId = credentialHolderId;
            SelectPictureCommand = new DelegateCommand(_ =>
            {
                DoSelectPicture();
            });
            DeletePictureCommand = new DelegateCommand(_ =>
            {
                DoDeletePicture();
            });

            // Both a manager and a non-blank id are needed. The tab passes (null, empty) to show
            // an empty pane, which skips this block and leaves every visibility Hidden and the
            // picture null.
            if (AccessControlSystemManager != null && !string.IsNullOrWhiteSpace(CredentialHolderId))
            {
                // When the system does not allow image override, the select and delete buttons are
                // collapsed rather than merely disabled.
                ModifyImageButtonsVisibility = AccessControlSystemConfigurationManager.Instance.GetCredentialHolderImageOverrideEnabled(accessControlSystemManager.Id)
                    ? Visibility.Visible
                    : Visibility.Collapsed;

                UpdateCredentialHolderInformation();
            }
        }

        public void UpdateCredentialHolderInformation()
        {
            // The holder can be null when the configuration manager has nothing for this id yet.
            // The else branch then shows the loading text, and the tab calls this method again
            // when a change or invalidation event covers this id.
            var credentialHolder = AccessControlSystemConfigurationManager.Instance.GetCredentialHolder(AccessControlSystemManager.Id, CredentialHolderId);
            if (credentialHolder != null)
            {
                CredentialHolderName = credentialHolder.Name;
                // Roles become one comma-separated string, e.g. roles A and B give "A, B"; an
                // empty role list gives an empty string.
                CredentialHolderRoles = string.Join(", ", credentialHolder.CredentialHolderRoles);
                CredentialHolderProperties = credentialHolder.Properties;

                if (credentialHolder.GetPicture() != null)
                {
                    CredentialHolderPicture = BitmapConverter.ConvertImageToImageSource(credentialHolder.GetPicture());

                    // Delete is enabled only for an overridden picture; a picture that is not
                    // overridden can be shown but not removed.
                    DeletePictureCommand.Enabled = credentialHolder.PictureOverridden;
                }
                else
                {
                    // With no picture at all, a packaged placeholder image is shown and delete is
                    // disabled.
                    CredentialHolderPicture = new BitmapImage(new Uri(@"pack://application:,,,/VideoOS.AccessControl.Plugin;component/Resources/CardholderPhotoPlaceholder120x120.png"));
                    DeletePictureCommand.Enabled = false;
                }


                // Details and loading text are switched as a pair, so after any refresh exactly
                // one of them is visible.
                DetailsVisibility = Visibility.Visible;
                LoadingTextVisibility = Visibility.Hidden;
            }
            else
            {
                CredentialHolderPicture = null;

                DetailsVisibility = Visibility.Hidden;
                LoadingTextVisibility = Visibility.Visible;
            }
        }

        private void DoDeletePicture()
        {
            // Both picture actions stop here with a not-allowed dialog when the user lacks admin
            // edit rights, before anything is sent to the configuration manager.
            if (!AccessControlAdminPluginDefinition.HasAdminEditRights())
            {
                DifferentiatedAdministrationRights.ShowNotAllowedDialog();
                return;
            }

            // Null image data asks the configuration manager to remove the override. On success
            // the model reloads, so the shown picture and the delete button state follow the new
            // result.
            if (AccessControlSystemConfigurationManager.Instance.SetCredentialHolderImage(AccessControlSystemManager.Id, CredentialHolderId, null))
            {
                UpdateCredentialHolderInformation();
            }
            else
            {
                Utils.ShowMessageOKButton(StringResources.CredentialHolderImageErrorTitle, StringResources.CredentialHolderImageErrorMessage);
            }
        }

        private void DoSelectPicture()
        {
            if (!AccessControlAdminPluginDefinition.HasAdminEditRights())
            {
                DifferentiatedAdministrationRights.ShowNotAllowedDialog();
                return;
            }

            // Filter entries are description|pattern pairs; the first pair combines the JPEG and
            // PNG patterns so both show by default.
            var openFileDialog = new OpenFileDialog
            {
                Title = StringResources.CredentialHolderImageSelectTitle,
                Filter = "All supported graphics|*.jpg;*.jpeg;*.png|JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg|Portable Network Graphic (*.png)|*.png",
                RestoreDirectory = true
            };
            var result = openFileDialog.ShowDialog();
            // ShowDialog returns a nullable bool; only an explicit true (a file was chosen)
            // continues, and cancel leaves everything unchanged.
            if (result == true)
            {
                // The file goes through ImageHandler.LoadAndConvert with 240 and 320 as size
                // limits and 75 as quality. A null result is reported as a load or format error,
                // while a rejected upload gets a separate message; both messages name the file.
                byte[] data = ImageHandler.LoadAndConvert(openFileDialog.FileName, 240, 320, 75);
                if (data != null)
                {
                    if (AccessControlSystemConfigurationManager.Instance.SetCredentialHolderImage(AccessControlSystemManager.Id, CredentialHolderId, data))
                    {
                        UpdateCredentialHolderInformation();
                    }
                    else
                    {
                        Utils.ShowMessageOKButton(StringResources.Message_FailedToUploadImageWithImageName_Header, string.Format(StringResources.Message_FailedToUploadImageWithImageName, openFileDialog.FileName));
                    }
                }
                else
                {
                    Utils.ShowMessageOKButton(StringResources.Message_FailedToLoadImageIncorrectFormatWithImageName_Header, string.Format(StringResources.Message_FailedToLoadImageIncorrectFormatWithImageName, openFileDialog.FileName));
                }
            }
        }

        /// <summary>
        /// Scales the image to fit within maxWidth by maxHeight while keeping its aspect ratio,
        /// then encodes it as JPEG at the given quality. Any exception, including an unreadable or
        /// unsupported file, is caught and yields null, so callers must treat null as failure.
        /// </summary>
        public static byte[] LoadAndConvert(string fileName, int maxWidth, int maxHeight, int quality)
        {
            try
            {
                Bitmap sourceImage = new Bitmap(fileName);
                int sourceWidth = sourceImage.Width;
                int sourceHeight = sourceImage.Height;
                float widthScale = ((float)maxWidth) / sourceWidth;
                float heightScale = ((float)maxHeight) / sourceHeight;
                // The smaller ratio makes the result fit both limits. For example, a 1000x500
                // source with limits 240x320 gives ratios 0.24 and 0.64, so the scale is 0.24 and
                // the result is 240x120. A smaller source is enlarged: 100x100 gives scale 2.4 and
                // a 240x240 result.
                float scale = Math.Min(widthScale, heightScale);

                // The int casts truncate, so sizes round down. A very thin source can truncate to
                // zero, which makes the Bitmap constructor throw and the method return null.
                int destWidth = (int)(sourceWidth * scale);
                int destHeight = (int)(sourceHeight * scale);

                // The target is 24-bit RGB, so any alpha channel from a PNG is not kept in the
                // output.
                Bitmap bmp2 = new Bitmap(destWidth, destHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                using (var graphics = Graphics.FromImage(bmp2))
                {
                    graphics.CompositingQuality = CompositingQuality.HighQuality;
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graphics.SmoothingMode = SmoothingMode.HighQuality;

                    {
                        graphics.DrawImage(sourceImage, 0, 0, destWidth, destHeight);
                    }
                }
                // Get an ImageCodecInfo object that represents the JPEG codec.
                ImageCodecInfo imageCodecInfo = ImageCodecInfo.GetImageDecoders().SingleOrDefault(c => c.FormatID == ImageFormat.Jpeg.Guid);
                // Create an Encoder object based on the GUID
                // for the Quality parameter category.
                Encoder encoder = System.Drawing.Imaging.Encoder.Quality;
                // Create an EncoderParameters object.
                // An EncoderParameters object has an array of EncoderParameter
                // objects. In this case, there is only one
                // EncoderParameter object in the array.
                EncoderParameters encoderParameters = new EncoderParameters(1);
                // The single parameter carries the JPEG quality, usually 0 to 100, where higher
                // means better quality and larger output.
                EncoderParameter encoderParameter = new EncoderParameter(encoder, quality);
                encoderParameters.Param[0] = encoderParameter;
                using (var ms = new MemoryStream())
                {
                    // Encoding into a MemoryStream and returning ToArray hands back the JPEG bytes
                    // without a temporary file.
                    bmp2.Save(ms, imageCodecInfo, encoderParameters);
                    return ms.ToArray();
                }
            }
            catch (Exception)
            {
                //hide crashes
            }
            // Reached only after an exception was caught above.
            return null;
        }
    }
}
