/*
 * A Windows Forms control for editing one video source item's recognition settings, split across
 * four sub-tabs (area of interest, character size, reading direction, stop criterion), plus a
 * per-item reference snapshot kept as a JPEG in the data directory. FillContent clones the item,
 * loads the snapshot from disk and pushes values into the sub-tabs through ApplySettings, and
 * UpdateItem saves a changed snapshot and pulls values back through GetSettings. Switching tabs
 * runs GetSettings then ApplySettings on the clone, so an edit made on one tab shows on the
 * others. The stored area is kept as fractions of the image size and is scaled to pixels for
 * display. Sub-tab edits and a new snapshot raise ConfigurationChangedByUser, and the test button
 * raises ShowTestPreview.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using VideoOS.LPR.Common;
using VideoOS.LPR.Common.Config;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    /// <summary>
    /// Control for recognition settings tab
    /// </summary>
    public class RecognitionSettingsTab : UserControl, IVideoSourceTab
    {
        #region Events

        /// <summary>
        /// User changed data
        /// </summary>
        public event EventHandler ConfigurationChangedByUser;

        /// <summary>
        /// Event prompt for showing test preview
        /// </summary>
        public event EventHandler ShowTestPreview;

        #endregion Events

        #region Private Fields

        /// <summary>
        /// The area-of-interest tab holds the current image. The setter hands one shared instance
        /// to three sub-tabs but not the stop criterion tab, disposes the previous image, and marks
        /// the image as changed.
        /// </summary>
        private Image Image
        {
            get
            {
                return ucAreaOfInterestTab.Image;
            }

            set
            {
                // The old image is read before the tabs are given the new one, so it can be
                // disposed once nothing shows it any more.
                var oldValue = Image;

                ucAreaOfInterestTab.Image = value;
                ucCharacterSizeTab.Image = value;
                ucReadingDirectionTab.Image = value;

                if (oldValue != null)
                {
                    oldValue.Dispose();
                }

                // This is set on every assignment, including null and loading from disk, so
                // FillContent clears it afterwards.
                _imageChanged = true;
            }
        }

        /// <summary>
        /// A format string in which {0} becomes the item's ObjectId, giving one JPEG per video
        /// source item.
        /// </summary>
        private string _imagePath = Path.Combine(OEMConstants.DataDirectory, @"{0}.jpg");
        /// <summary>
        /// A clone of the item being edited, used as scratch storage while switching tabs. While it
        /// is null, tab changes are ignored.
        /// </summary>
        private VideoSourceItem _currentItem;
        /// <summary>
        /// The camera looked up from the item's CameraFQID and used as the snapshot source. While
        /// it is null, the set-image button does nothing.
        /// </summary>
        private Item _cameraItem;
        private bool _imageChanged;

        #endregion Private Fields

        #region ctr.

        /// <summary>
        /// Initializes a new instance of the <see cref="RecognitionSettingsTab"/> class.
        /// </summary>
        public RecognitionSettingsTab()
        {
            InitializeComponent();

            // register for events of subcontrols
            ucCharacterSizeTab.ConfigurationChangedByUser += OnUserChange;
            // Every sub-tab change is relayed as this control's ConfigurationChangedByUser event.
            ucAreaOfInterestTab.ConfigurationChangedByUser += OnUserChange;
            ucReadingDirectionTab.ConfigurationChangedByUser += OnUserChange;
            ucStopCriterionTab.ConfigurationChangedByUser += OnUserChange;
        }

        #endregion ctr.

        #region Interface Implementation

        /// <summary>
        /// Updates an item from the fields.
        /// </summary>
        /// <param name="item">The item to update.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = @"Exceptions thrown by Image.Save are not all documented.")]
        public void UpdateItem(VideoSourceItem item)
        {
            // The image is only written when one exists and it has changed since FillContent. A
            // failed save is logged and the settings below are still copied.
            if (Image != null && _imageChanged)
            {
                try
                {
                    var directory = Path.GetDirectoryName(_imagePath);

                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }

                    // The invariant culture keeps the file name independent of the UI culture, so
                    // load and save build the same path.
                    Image.Save(string.Format(CultureInfo.InvariantCulture, _imagePath, item.FQID.ObjectId),
                        ImageFormat.Jpeg);
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.Log(true, @"LPR.VideoSource", @"Failed to save image: " + ex.Message, null);
                }
            }

            // Runs whether or not an image was saved.
            GetSettings(item);
        }

        /// <summary>
        /// Fills the content of the control to edit item type
        /// </summary>
        /// <param name="item">The item to fill into the control</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = @"Exceptions thrown by Bitmap constructor are not all documented.")]
        public void FillContent(VideoSourceItem item)
        {
            // The selected tab is kept when the same item is filled again, and reset only for a
            // different item or on first use.
            if (_currentItem == null ||
                _currentItem.FQID.ObjectId != item.FQID.ObjectId)
            {
                // other camera selected, select first tab
                tcSettingsTabs.SelectedIndex = 0;
            }

            // Working on a clone means tab-switch round trips never touch the caller's item before
            // UpdateItem.
            _currentItem = item.Clone();
            _cameraItem = Configuration.Instance.GetItem(item.CameraFQID);

            try
            {
                // A missing or unreadable file makes the Bitmap constructor throw. That error is
                // logged and the image set to null, which also disposes any earlier image.
                Image = new Bitmap(string.Format(CultureInfo.InvariantCulture, _imagePath, item.FQID.ObjectId));
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, @"LPR.VideoSource", @"Failed to load image: " + ex.Message, null);
                Image = null;
            }

            // Cleared after the setter has set it, so an image freshly loaded from disk is not
            // saved again on UpdateItem.
            _imageChanged = false;

            // Index 0 means no plate center is copied between the character size and reading
            // direction tabs.
            ApplySettings(item, 0);
        }

        /// <summary>
        /// Validates the content of the control to edit item type.
        /// </summary>
        /// <returns>True if ok, false if item error</returns>
        public bool ValidateContent()
        {
            // Do nothing here. All validations will be done locally
            return true;
        }

        /// <summary>
        /// Clears the content of the control
        /// </summary>
        public void ClearContent()
        {
            // _currentItem is cleared first, so the SelectedIndexChanged raised by deselecting the
            // tabs (-1) skips the round trip.
            _currentItem = null;
            tcSettingsTabs.SelectedIndex = -1;
        }

        #endregion Interface Implementation

        #region Private Methods

        private void GetSettings(VideoSourceItem item)
        {
            // An empty mask buffer together with Size.Empty means "no complex area", and
            // ApplySettings reads it back that way.
            item.RecognitionSettings.Mask = ucAreaOfInterestTab.ComplexArea
                ? ucAreaOfInterestTab.Mask.GetMaskBuffer()
                : new byte[0];
            item.RecognitionSettings.MaskSize = ucAreaOfInterestTab.ComplexArea
                ? ucAreaOfInterestTab.GridSize
                : Size.Empty;
            item.RecognitionSettings.ShowGrid = ucAreaOfInterestTab.ShowGrid;
            item.RecognitionSettings.MinHeight = ucCharacterSizeTab.MinCharacterHeight;
            item.RecognitionSettings.MaxHeight = ucCharacterSizeTab.MaxCharacterHeight;
            
            // Without an image there is no size to normalise against, so the stored Area is left
            // as it was.
            if (Image != null)
            {
                // For example, a selection of (160, 120, 320, 240) on a 640x480 image is stored as
                // (0.25, 0.25, 0.5, 0.5).
                item.RecognitionSettings.Area = ucAreaOfInterestTab.SimpleArea
                    ? NormalizeRectangle(ucAreaOfInterestTab.Selection, Image.Size)
                    : RectangleF.Empty;
            }

            item.RecognitionSettings.Angle = ucReadingDirectionTab.Angle;
            item.RecognitionSettings.Flipped = ucReadingDirectionTab.Flipped;
            item.RecognitionSettings.Inverted = ucReadingDirectionTab.Inverted;

            item.StoppingCriterion.TimeLimit = ucStopCriterionTab.TimeLimit;
            item.StoppingCriterion.MinConfidence = ucStopCriterionTab.MinConfidence;
            item.StoppingCriterion.MaxPlates = ucStopCriterionTab.MaxPlates;
            item.StoppingCriterion.RejectConfidence = ucStopCriterionTab.RejectConfidence;
            item.StoppingCriterion.FrameRate = ucStopCriterionTab.FrameRate;
            item.StoppingCriterion.Interlaced = ucStopCriterionTab.Interlaced;
        }

        private void ApplySettings(VideoSourceItem item, int selectedTabIndex)
        {
            var gridSize = item.RecognitionSettings.MaskSize;
            var area = item.RecognitionSettings.Area;

            // An empty rectangle or size means that kind of area is absent, and when both are
            // absent the area tab shows "no area".
            bool hasSimpleArea = area != RectangleF.Empty;
            bool hasComplexArea = gridSize != Size.Empty;

            ucAreaOfInterestTab.NoArea = !hasSimpleArea && !hasComplexArea;
            ucAreaOfInterestTab.SimpleArea = hasSimpleArea;
            ucAreaOfInterestTab.ComplexArea = hasComplexArea;
            ucAreaOfInterestTab.Inverted = item.RecognitionSettings.Inverted;

            // The mask is rebuilt from the stored buffer and grid size and then cloned for the
            // tab.
            ucAreaOfInterestTab.Mask = hasComplexArea ? new Mask(item.RecognitionSettings.Mask, gridSize).Clone() : null;
            ucAreaOfInterestTab.GridSize = gridSize;
            ucAreaOfInterestTab.ShowGrid = item.RecognitionSettings.ShowGrid;
            // Without an image the selection keeps its current value, because a fraction cannot be
            // turned into pixels.
            if (Image != null)
            {
                ucAreaOfInterestTab.Selection = hasSimpleArea ? DeNormalizeRectangle(area, Image.Size) : RectangleF.Empty;
            }
            ucCharacterSizeTab.MinCharacterHeight = item.RecognitionSettings.MinHeight;
            ucCharacterSizeTab.MaxCharacterHeight = item.RecognitionSettings.MaxHeight;
            ucCharacterSizeTab.Angle = item.RecognitionSettings.Angle;
            ucCharacterSizeTab.Flipped = item.RecognitionSettings.Flipped;
            ucCharacterSizeTab.Inverted = item.RecognitionSettings.Inverted;
            // Tab index 1 is character size (the tabs are area 0, character size 1, reading
            // direction 2, stop criterion 3). The plate center is copied from the other tab so the
            // newly shown tab marks the same spot.
            if (selectedTabIndex == 1)
            {
                ucCharacterSizeTab.PlateCenter = ucReadingDirectionTab.PlateCenter;
            }
            ucReadingDirectionTab.Angle = item.RecognitionSettings.Angle;
            ucReadingDirectionTab.Flipped = item.RecognitionSettings.Flipped;
            ucReadingDirectionTab.Inverted = item.RecognitionSettings.Inverted;
            // The reading direction tab is given the maximum character height as its single
            // height.
            ucReadingDirectionTab.CharacterHeight = item.RecognitionSettings.MaxHeight;
            if (selectedTabIndex == 2)
            {
                ucReadingDirectionTab.PlateCenter = ucCharacterSizeTab.PlateCenter;
            }

            ucStopCriterionTab.TimeLimit = item.StoppingCriterion.TimeLimit;
            ucStopCriterionTab.MinConfidence = item.StoppingCriterion.MinConfidence;
            ucStopCriterionTab.MaxPlates = item.StoppingCriterion.MaxPlates;
            ucStopCriterionTab.RejectConfidence = item.StoppingCriterion.RejectConfidence;
            ucStopCriterionTab.FrameRate = item.StoppingCriterion.FrameRate;
            ucStopCriterionTab.Interlaced = item.StoppingCriterion.Interlaced;
        }

        /// <summary>
        /// Turns pixel coordinates into fractions of the image size. A zero width or height gives
        /// infinity or NaN, because the division is done in floating point.
        /// </summary>
        private static RectangleF NormalizeRectangle(RectangleF rect, Size size)
        {
            rect.X /= size.Width;
            rect.Y /= size.Height;
            rect.Width /= size.Width;
            rect.Height /= size.Height;
            return rect;
        }

        /// <summary>
        /// The inverse of NormalizeRectangle, turning fractions back into pixels for the given
        /// size.
        /// </summary>
        private static RectangleF DeNormalizeRectangle(RectangleF rect, Size size)
        {
            rect.X *= size.Width;
            rect.Y *= size.Height;
            rect.Width *= size.Width;
            rect.Height *= size.Height;
            return rect;
        }

        /// <summary>
        /// Also called directly with null arguments. Listeners always get this control as the
        /// sender.
        /// </summary>
        private void OnUserChange(object sender, EventArgs e)
        {
            if (ConfigurationChangedByUser != null)
                ConfigurationChangedByUser(this, new EventArgs());
        }

        private void btnTestSettigns_Click(object sender, EventArgs e)
        {
            if (ShowTestPreview != null)
                ShowTestPreview(this, new EventArgs());
        }

        /// <summary>
        /// Takes a snapshot from the camera and, when the user returns one, keeps the selection and
        /// heights consistent with the new image size before replacing the image.
        /// </summary>
        private void btnSetImage_Click(object sender, EventArgs e)
        {
            if (_cameraItem != null)
            {
                var image = SnapshotWindow.ShowSnapshotWindow(_cameraItem);
                if (image != null)
                {
                    if (Image == null)
                    {
                        // With no earlier image, the selection is rebuilt from the stored
                        // fractional area scaled to the new snapshot.
                        var area = _currentItem.RecognitionSettings.Area;
                        bool hasArea = area != RectangleF.Empty;

                        ucAreaOfInterestTab.Selection = hasArea ? DeNormalizeRectangle(area, image.Size) : RectangleF.Empty;

                        // These self-assignments run the height setters again without changing the
                        // values.
                        ucCharacterSizeTab.MinCharacterHeight = ucCharacterSizeTab.MinCharacterHeight;
                        ucCharacterSizeTab.MaxCharacterHeight = ucCharacterSizeTab.MaxCharacterHeight;
                        // The reading direction height is set to the mean of the two heights, for
                        // example min 20 and max 40 give 30.
                        ucReadingDirectionTab.CharacterHeight = (ucCharacterSizeTab.MinCharacterHeight + ucCharacterSizeTab.MaxCharacterHeight) / 2f;
                    }
                    else if (Image.Size != image.Size && ucAreaOfInterestTab.Selection != RectangleF.Empty)
                    {
                        // Rescales the selection through fractions, for example (160, 120, 320,
                        // 240) on 640x480 becomes (320, 240, 640, 480) on 1280x960.
                        ucAreaOfInterestTab.Selection = DeNormalizeRectangle(NormalizeRectangle(ucAreaOfInterestTab.Selection, Image.Size), image.Size);
                        ucCharacterSizeTab.MinCharacterHeight = ucCharacterSizeTab.MinCharacterHeight;
                        ucCharacterSizeTab.MaxCharacterHeight = ucCharacterSizeTab.MaxCharacterHeight;
                        ucReadingDirectionTab.CharacterHeight = (ucCharacterSizeTab.MinCharacterHeight + ucCharacterSizeTab.MaxCharacterHeight) / 2f;
                    }

                    // This disposes the previous image and marks the image as changed, so
                    // UpdateItem will save it.
                    Image = image;

                    // indicate, that data has changed by user interaction, as the GUI is not recreated when server item has been changed
                    OnUserChange(null, null);
                }
            }
        }

        /// <summary>
        /// Saves the edits from the tab being left into the clone, then refreshes every tab from
        /// it, passing the new index so the plate center can be carried over.
        /// </summary>
        private void _settingsTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_currentItem != null)
            {
                GetSettings(_currentItem);
                ApplySettings(_currentItem, ((TabControl)sender).SelectedIndex);
            }
        }

        #endregion Private Methods


        #region Designer

        /// <summary> Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;

        private Button btnTestSettings;
        private GroupBox gbRecognitionSettings;
        private Button btnSetImage;
        private TabControl tcSettingsTabs;
        private TabPage tpCharacterSize;
        private TabPage tpAreaOfInterest;
        private TabPage tpReadingDirection;
        private ReadingDirectionTab ucReadingDirectionTab;
        private AreaOfInterestTab ucAreaOfInterestTab;
        private CharacterSizeTab ucCharacterSizeTab;
        private TabPage tpStopCriterion;
        private StopCriterionTab ucStopCriterionTab;

        /// <summary>
        /// The order the tab pages are added here sets the indices that ApplySettings tests. The
        /// stop criterion values start at -1 until FillContent loads an item.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecognitionSettingsTab));
            this.btnTestSettings = new System.Windows.Forms.Button();
            this.gbRecognitionSettings = new System.Windows.Forms.GroupBox();
            this.tcSettingsTabs = new System.Windows.Forms.TabControl();
            this.tpAreaOfInterest = new System.Windows.Forms.TabPage();
            this.ucAreaOfInterestTab = new global::VideoOS.LPR.Plugin.Admin.VideoSource.AreaOfInterestTab();
            this.tpCharacterSize = new System.Windows.Forms.TabPage();
            this.ucCharacterSizeTab = new global::VideoOS.LPR.Plugin.Admin.VideoSource.CharacterSizeTab();
            this.tpReadingDirection = new System.Windows.Forms.TabPage();
            this.ucReadingDirectionTab = new global::VideoOS.LPR.Plugin.Admin.VideoSource.ReadingDirectionTab();
            this.tpStopCriterion = new System.Windows.Forms.TabPage();
            this.ucStopCriterionTab = new global::VideoOS.LPR.Plugin.Admin.VideoSource.StopCriterionTab();
            this.btnSetImage = new System.Windows.Forms.Button();
            this.gbRecognitionSettings.SuspendLayout();
            this.tcSettingsTabs.SuspendLayout();
            this.tpAreaOfInterest.SuspendLayout();
            this.tpCharacterSize.SuspendLayout();
            this.tpReadingDirection.SuspendLayout();
            this.tpStopCriterion.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnTestSettings
            // 
            resources.ApplyResources(this.btnTestSettings, "btnTestSettings");
            this.btnTestSettings.Name = "btnTestSettings";
            this.btnTestSettings.UseVisualStyleBackColor = true;
            this.btnTestSettings.Click += new System.EventHandler(this.btnTestSettigns_Click);
            // 
            // gbRecognitionSettings
            // 
            resources.ApplyResources(this.gbRecognitionSettings, "gbRecognitionSettings");
            this.gbRecognitionSettings.Controls.Add(this.tcSettingsTabs);
            this.gbRecognitionSettings.Controls.Add(this.btnSetImage);
            this.gbRecognitionSettings.Name = "gbRecognitionSettings";
            this.gbRecognitionSettings.TabStop = false;
            // 
            // tcSettingsTabs
            // 
            resources.ApplyResources(this.tcSettingsTabs, "tcSettingsTabs");
            this.tcSettingsTabs.Controls.Add(this.tpAreaOfInterest);
            this.tcSettingsTabs.Controls.Add(this.tpCharacterSize);
            this.tcSettingsTabs.Controls.Add(this.tpReadingDirection);
            this.tcSettingsTabs.Controls.Add(this.tpStopCriterion);
            this.tcSettingsTabs.Name = "tcSettingsTabs";
            this.tcSettingsTabs.SelectedIndex = 0;
            this.tcSettingsTabs.SelectedIndexChanged += new System.EventHandler(this._settingsTabControl_SelectedIndexChanged);
            // 
            // tpAreaOfInterest
            // 
            this.tpAreaOfInterest.Controls.Add(this.ucAreaOfInterestTab);
            resources.ApplyResources(this.tpAreaOfInterest, "tpAreaOfInterest");
            this.tpAreaOfInterest.Name = "tpAreaOfInterest";
            this.tpAreaOfInterest.UseVisualStyleBackColor = true;
            // 
            // ucAreaOfInterestTab
            // 
            resources.ApplyResources(this.ucAreaOfInterestTab, "ucAreaOfInterestTab");
            this.ucAreaOfInterestTab.GridSize = new System.Drawing.Size(8, 8);
            this.ucAreaOfInterestTab.Mask = null;
            this.ucAreaOfInterestTab.Name = "ucAreaOfInterestTab";
            this.ucAreaOfInterestTab.NoArea = false;
            this.ucAreaOfInterestTab.Selection = ((System.Drawing.RectangleF)(resources.GetObject("ucAreaOfInterestTab.Selection")));
            this.ucAreaOfInterestTab.ShowGrid = false;
            // 
            // tpCharacterSize
            // 
            this.tpCharacterSize.Controls.Add(this.ucCharacterSizeTab);
            resources.ApplyResources(this.tpCharacterSize, "tpCharacterSize");
            this.tpCharacterSize.Name = "tpCharacterSize";
            this.tpCharacterSize.UseVisualStyleBackColor = true;
            // 
            // ucCharacterSizeTab
            // 
            this.ucCharacterSizeTab.Angle = 0F;
            resources.ApplyResources(this.ucCharacterSizeTab, "ucCharacterSizeTab");
            this.ucCharacterSizeTab.MaxCharacterHeight = 1F;
            this.ucCharacterSizeTab.MinCharacterHeight = 1F;
            this.ucCharacterSizeTab.Name = "ucCharacterSizeTab";
            // 
            // tpReadingDirection
            // 
            this.tpReadingDirection.Controls.Add(this.ucReadingDirectionTab);
            resources.ApplyResources(this.tpReadingDirection, "tpReadingDirection");
            this.tpReadingDirection.Name = "tpReadingDirection";
            this.tpReadingDirection.UseVisualStyleBackColor = true;
            // 
            // ucReadingDirectionTab
            // 
            resources.ApplyResources(this.ucReadingDirectionTab, "ucReadingDirectionTab");
            this.ucReadingDirectionTab.CharacterHeight = 0F;
            this.ucReadingDirectionTab.Name = "ucReadingDirectionTab";
            // 
            // tpStopCriterion
            // 
            this.tpStopCriterion.Controls.Add(this.ucStopCriterionTab);
            resources.ApplyResources(this.tpStopCriterion, "tpStopCriterion");
            this.tpStopCriterion.Name = "tpStopCriterion";
            this.tpStopCriterion.UseVisualStyleBackColor = true;
            // 
            // ucStopCriterionTab
            // 
            resources.ApplyResources(this.ucStopCriterionTab, "ucStopCriterionTab");
            this.ucStopCriterionTab.FrameRate = -1F;
            this.ucStopCriterionTab.MaxPlates = -1;
            this.ucStopCriterionTab.MinConfidence = -1F;
            this.ucStopCriterionTab.Name = "ucStopCriterionTab";
            this.ucStopCriterionTab.RejectConfidence = -1F;
            this.ucStopCriterionTab.TimeLimit = -1;
            // 
            // btnSetImage
            // 
            resources.ApplyResources(this.btnSetImage, "btnSetImage");
            this.btnSetImage.Name = "btnSetImage";
            this.btnSetImage.UseVisualStyleBackColor = true;
            this.btnSetImage.Click += new System.EventHandler(this.btnSetImage_Click);
            // 
            // RecognitionSettingsTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnTestSettings);
            this.Controls.Add(this.gbRecognitionSettings);
            this.Name = "RecognitionSettingsTab";
            this.gbRecognitionSettings.ResumeLayout(false);
            this.tcSettingsTabs.ResumeLayout(false);
            this.tpAreaOfInterest.ResumeLayout(false);
            this.tpCharacterSize.ResumeLayout(false);
            this.tpReadingDirection.ResumeLayout(false);
            this.tpStopCriterion.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
