/*
 * Turns the raw description of one recorder storage or archive into display data, and hosts a user
 * control that shows it. The StorageItemUIDataInfo constructor maps the item's type, state, sizes
 * and progress to an image path, three text lines and a palette of gradient and solid brushes.
 * StorageItemInfoUserControl expects one of these objects as its DataContext. Assigning Selected
 * reads that object's border brushes and copies one into the control's dependency properties.
 * Settings starts as an empty list of name/value pairs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.Utilities.Formatting;

namespace VideoOS.Administration.WpfControls.MediaStorage
{
    /// <summary>
    /// Display-ready snapshot of one storage item. Most values are fixed by the constructor, and
    /// only Text1, ProgressValueAdditionalPercent, Tag and Index can be changed afterwards.
    /// </summary>
    public class StorageItemUIDataInfo
    {
        public Guid Id { get; private set; }
        public StorageType StorageType { get; private set; }
        public string Image { get; private set; }
        public long ProgressMaxValue { get; private set; }
        public long ProgressValue { get; private set; }
        public long ProgressValueAdditional { get; private set; }
        /// <summary>
        /// The constructor never assigns this, so it stays 0 until a caller sets it.
        /// </summary>
        public long ProgressValueAdditionalPercent { get; set; } 
        public Brush ProgressForeground { get; private set; }
        public Brush ProgressLockedForeground { get; private set; }
        public Brush ProgressBackground { get; private set; }
        public Brush ProgressBorder { get; private set; }
        public Brush ProgressBorderSelection { get; private set; }
        public int RetainMinutes { get; private set; }
        public string Text1 { get; set; }
        public string Text2 { get; private set; }
        public string Text3 { get; private set; }
        public object Tag { get; set; }
        public int Index { get; set; }
        public ICollection<StorageItemSetting> Settings { get; private set; }

        /// <summary>
        /// sizeBytes becomes the progress maximum and usedBytes the progress value. In Normal state
        /// a negative usedBytes means usage is unknown. progress is only formatted into the Moving
        /// and Deleting status texts.
        /// </summary>
        public StorageItemUIDataInfo(Guid id, StorageType storageType, string name, string path, string pathNextItem, StorageState state, int retainMinutes, long sizeBytes, long usedBytes, long usedBytesAdditional, int progress)
        {
            Settings = new List<StorageItemSetting>();

            Id = id;
            StorageType = storageType;
            ProgressMaxValue = sizeBytes;
            ProgressValue = usedBytes;
            ProgressValueAdditional = usedBytesAdditional;
            RetainMinutes = retainMinutes;

            // Any StorageType other than these two leaves Image null.
            switch (storageType)
            {
                case StorageType.RecorderStorage:
                    Image = @"/VideoOS.Administration.WpfControls;component/MediaStorage/Images/DB_Database.png";
                    break;
                case StorageType.Archive:
                    Image = @"/VideoOS.Administration.WpfControls;component/MediaStorage/Images/DB_Archive.png"; 
                    break;
            }

            // Only Unavailable wraps the name in a format string. For example, an unavailable item
            // named "Local" gets StorageUnavailableFormat with "Local" inserted, while all other
            // states show the bare name.
            Text1 = state == StorageState.Unavailable ? string.Format(CultureInfo.CurrentCulture, MediaStorageResources.StorageUnavailableFormat, name) : name;
            // Picks the palette by state: green-blue for Normal, amber for Moving, and red for
            // Deleting and Unavailable. ProgressLockedForeground is the same red gradient in all
            // three. A state not listed here leaves every brush null.
            switch (state)
            {
                case StorageState.Normal:
                    ProgressForeground = CreateGradiantColorBrush(Color.FromArgb(255, 187, 191, 187), Color.FromArgb(255, 160, 200, 160));
                    ProgressLockedForeground = CreateGradiantColorBrush(Color.FromArgb(255, 255, 238, 238), Color.FromArgb(255, 255, 58, 58));
                    ProgressBackground = CreateGradiantColorBrush(Color.FromArgb(255, 238, 255, 238), Color.FromArgb(255, 185, 210, 255));
                    ProgressBorder = new SolidColorBrush(Color.FromRgb(175, 200, 245));
                    ProgressBorderSelection = new SolidColorBrush(Color.FromRgb(111, 136, 181));
                    break;

                case StorageState.Moving:
                    ProgressForeground = CreateGradiantColorBrush(Color.FromArgb(255, 170, 170, 170), Color.FromArgb(255, 200, 175, 0));
                    ProgressLockedForeground = CreateGradiantColorBrush(Color.FromArgb(255, 255, 238, 238), Color.FromArgb(255, 255, 58, 58));
                    ProgressBackground = CreateGradiantColorBrush(Color.FromArgb(255, 239, 239, 238), Color.FromArgb(255, 255, 200, 0));
                    ProgressBorder = new SolidColorBrush(Color.FromArgb(255, 245, 190, 0));
                    ProgressBorderSelection = new SolidColorBrush(Color.FromArgb(255, 181, 126, 0));
                    break;

                case StorageState.Deleting:
                case StorageState.Unavailable:
                    ProgressForeground = CreateGradiantColorBrush(Color.FromArgb(255, 170, 170, 170), Color.FromArgb(255, 220, 90, 90));
                    ProgressLockedForeground = CreateGradiantColorBrush(Color.FromArgb(255, 255, 238, 238), Color.FromArgb(255, 255, 58, 58));
                    ProgressBackground = CreateGradiantColorBrush(Color.FromArgb(255, 255, 238, 238), Color.FromArgb(255, 255, 140, 120));
                    ProgressBorder = new SolidColorBrush(Color.FromArgb(255, 255, 58, 58));
                    ProgressBorderSelection = new SolidColorBrush(Color.FromArgb(255, 191, 0, 0));
                    break;
            }

            // Builds the two detail lines from the state. Text2 carries the size or status, and
            // Text3 usually carries the path.
            switch (state)
            {
                case StorageState.Normal:
                    // Both sizes pass through FormatByteSizeString. For example, sizeBytes 500 GB
                    // with usedBytes 120 GB yields StorageUsageFormat filled with the formatted
                    // total and used sizes. A negative usedBytes switches to the format that shows
                    // only the total.
                    if (usedBytes >= 0)
                    {
                        Text2 = string.Format(CultureInfo.CurrentUICulture, MediaStorageResources.StorageUsageFormat, StringFormatting.FormatByteSizeString(sizeBytes), StringFormatting.FormatByteSizeString(usedBytes));
                    }
                    else
                    {
                        Text2 = string.Format(CultureInfo.CurrentUICulture, MediaStorageResources.StorageUsageUnavailableFormat, StringFormatting.FormatByteSizeString(sizeBytes));
                    }
                    Text3 = path;
                    break;
                case StorageState.Moving:
                    Text2 = string.Format(CultureInfo.CurrentUICulture, MediaStorageResources.StorageUsageFormat, StringFormatting.FormatByteSizeString(sizeBytes), StringFormatting.FormatByteSizeString(usedBytes));
                    // While moving, Text3 shows the move status, built from the path and the
                    // progress value, instead of the bare path.
                    Text3 = Text3 = string.Format(CultureInfo.CurrentUICulture, MediaStorageResources.StatusStorageMoving, path, progress);
                    break;
                case StorageState.Deleting:
                    // Recorder storage always shows the plain deleting status.
                    if (storageType == StorageType.RecorderStorage)
                    {
                        this.Text2 = MediaStorageResources.StatusStorageDeleting;
                    }
                    else
                    {
                        // An archive with no next item also gets the plain deleting text. When
                        // pathNextItem is present, the text names that destination and the
                        // progress.
                        if (string.IsNullOrEmpty(pathNextItem))
                        {
                            this.Text2 = MediaStorageResources.StatusStorageDeleting;
                        }
                        else
                        {
                            this.Text2 = string.Format(CultureInfo.CurrentUICulture, MediaStorageResources.StatusStorageDeletingAndMoving, pathNextItem, progress);
                        }
                    }
                    Text3 = path;
                    break;
                // Unavailable storage reports only the total size and ignores usedBytes entirely.
                case StorageState.Unavailable:
                    this.Text2 = string.Format(CultureInfo.CurrentUICulture, MediaStorageResources.StorageUsageUnavailableFormat, StringFormatting.FormatByteSizeString(sizeBytes));
                    Text3 = path;
                    break;
            }
        }

        /// <summary>
        /// Builds a vertical two-stop gradient. With the default relative mapping, (0,0) to (0,1)
        /// runs from the top edge of the painted area to its bottom, whatever its height.
        /// </summary>
        private static LinearGradientBrush CreateGradiantColorBrush(Color colorTop, Color colorBottom)
        {
            LinearGradientBrush linearGradientBrush = new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(0, 1),
                GradientStops =
                {
                    new GradientStop(colorTop, 0.0),
                    new GradientStop(colorBottom, 1.0)
                }
            };
            return linearGradientBrush;
        }
    }
    /// <summary>
    /// Immutable name/value pair stored in StorageItemUIDataInfo.Settings.
    /// </summary>
    public class StorageItemSetting
    {
        public string Name { get; private set; }
        public string Value { get; private set; }

        public StorageItemSetting(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }

    /// <summary>
    /// Interaction logic for StorageItemInfoUserControl.xaml
    /// </summary>
    public partial class StorageItemInfoUserControl : UserControl
    {
        /// <summary>
        /// Registered as dependency properties so XAML bindings see changes made by the Selected
        /// setter. The public field registers the property, while the CLR wrapper stays internal.
        /// </summary>
        public static readonly DependencyProperty ProgressBorderThicknessProperty =
            DependencyProperty.Register("ProgressBorderThickness", typeof(double), typeof(StorageItemInfoUserControl), new PropertyMetadata());
        /// <summary>
        /// No default is supplied in the metadata, so the value is 0 until the constructor sets it
        /// to 1.
        /// </summary>
        internal double ProgressBorderThickness
        {
            get { return (double)GetValue(ProgressBorderThicknessProperty); }
            set { SetValue(ProgressBorderThicknessProperty, value); }
        }

        public static readonly DependencyProperty ProgressBorderBrushProperty =
            DependencyProperty.Register("ProgressBorderBrush", typeof(Brush), typeof(StorageItemInfoUserControl), new PropertyMetadata());
        /// <summary>
        /// Starts unset and gets a brush only when Selected is first assigned.
        /// </summary>
        internal Brush ProgressBorderBrush
        {
            get { return (Brush)GetValue(ProgressBorderBrushProperty); }
            set { SetValue(ProgressBorderBrushProperty, value); }
        }

        /// <summary>
        /// Backing field for Selected. The getter returns it without touching the DataContext.
        /// </summary>
        bool selected;
        public bool Selected
        {
            get
            {
                return selected;
            }
            // Precondition: DataContext must already be a StorageItemUIDataInfo. A null
            // DataContext throws NullReferenceException and any other type throws
            // InvalidCastException, and in both cases after the field and thickness are already
            // updated.
            set
            {
                selected = value;

                if (selected)
                {
                    // Selection draws a thicker 2-unit border in the darker selection brush of the
                    // item's state palette.
                    ProgressBorderThickness = 2;
                    ProgressBorderBrush = (((StorageItemUIDataInfo)this.DataContext).ProgressBorderSelection);
                }
                else
                {
                    // Deselection restores the 1-unit border and the state's normal border brush.
                    ProgressBorderThickness = 1;
                    ProgressBorderBrush = (((StorageItemUIDataInfo)this.DataContext).ProgressBorder);
                }
            }
        }
        /// <summary>
        /// InitializeComponent must run first so the XAML elements, including progressBar, exist.
        /// </summary>
        public StorageItemInfoUserControl()
        {
            InitializeComponent();
            // Matches the unselected thickness that the Selected setter uses, without needing a
            // DataContext yet.
            ProgressBorderThickness = 1;
        }

        /// <summary>
        /// Releasing the mouse over the progress bar moves keyboard focus onto it.
        /// </summary>
        private void progressBar_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.progressBar.Focus();
        }
    }
}
