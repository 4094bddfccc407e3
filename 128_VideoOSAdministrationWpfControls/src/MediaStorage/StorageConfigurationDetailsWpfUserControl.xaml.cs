/*
 * Builds a chain of child controls in the main panel from an array of storage items: one storage
 * control per item, each followed by a label showing its retention time, and a single trash
 * control at the end. SetContent rebuilds this chain, first calling ClearContent to detach the
 * handlers from the old storage controls and empty the panel. Every storage control gets three
 * handlers: double-click raises StorageItemDoubleClick, gaining focus selects it through
 * SelectItem, and a size change rescales its additional rectangle. Selection lives only in the
 * Selected flags of the storage controls, and SelectItem changes it only while AllowSelection, set
 * by SetContent, is true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.Administration.WpfControls.MediaStorage
{
    public partial class StorageConfigurationDetailsWpfUserControl
    {
        /// <summary>
        /// Raised when storage item is double clicked.
        /// The <see cref="StorageItemUIEventArgs"/> is passed as the event parameter.
        ///  </summary>
        public event EventHandler<StorageItemUIEventArgs> StorageItemDoubleClick;

        /// <summary>
        /// Raises the <see cref="StorageItemDoubleClick"/> event.
        /// </summary>
        /// <param name="e"></param>
        private void OnStorageItemDoubleClick(StorageItemUIEventArgs e)
        {
            // With no subscribers nothing happens; otherwise handlers run synchronously with this
            // control as sender.
            if (StorageItemDoubleClick != null)
            {
                StorageItemDoubleClick(this, e);
            }
        }

        /// <summary>
        /// Raised when selection is changed.
        /// </summary>
        public event EventHandler<StorageItemUIEventArgs> SelectionChanged;

        /// <summary>
        /// Raises the <see cref="SelectionChanged"/> event.
        /// </summary>
        /// <param name="e"></param>
        private void OnSelectionChanged(StorageItemUIEventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Gets the selected storage item.
        /// </summary>
        /// <value>The selected storage item.</value>
        public StorageItemUIDataInfo SelectedStorageItem
        {
            get
            {
                // No selection field is kept, so each read scans the panel; the result is null
                // when nothing is selected or the DataContext is not a StorageItemUIDataInfo.
                StorageItemInfoUserControl selected = GetSelectedStorageItem();
                if (selected != null)
                {
                    return selected.DataContext as StorageItemUIDataInfo;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether selection is permitted. Can be set via SetContent()
        /// </summary>
       public bool AllowSelection { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="StorageConfigurationDetailsWpfUserControl"/> class.
        /// </summary>
        public StorageConfigurationDetailsWpfUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears the content.
        /// </summary>
        public void ClearContent()
        {
            // Only storage controls carry handlers from CreateDataStorageControl, so transition
            // and trash controls are skipped by the type test; detaching before Clear stops
            // removed controls from calling back into this control.
            foreach (var control in this.main.Children)
            {
                var storageControl = control as StorageItemInfoUserControl;
                if (storageControl != null)
                {
                    storageControl.MouseDoubleClick -= StorageItemInfoUserControl_MouseDoubleClick;
                    storageControl.GotFocus -= storageItemInfoUserControl_GotFocus;
                    storageControl.SizeChanged -= progressBar_SizeChanged;
                }
            }

            main.Children.Clear();
        }

        /// <summary>
        /// Sets the content.
        /// </summary>
        /// <param name="storageUIDataItems">The storage UI data items to set as content. Content must be ordered in evacuation/start_recording/delete order.</param>
        /// <param name="allowSelection">A value indicating whether to allow the end user to select the storage.</param>
        /// <exception cref="System.ArgumentNullException">storageUIDataItems.</exception>
        public void SetContent(StorageItemUIDataInfo[] storageUIDataItems, bool allowSelection)
        {
            if (storageUIDataItems == null)
            {
                throw new ArgumentNullException("storageUIDataItems");
            }

            // Set before the loop because SelectItem, called for the first item, returns early
            // when AllowSelection is false, leaving no item selected.
            AllowSelection = allowSelection;

            ClearContent();

            for (int i = 0; i < storageUIDataItems.Length; i++)
            {
                StorageItemUIDataInfo info = storageUIDataItems[i];
                
                // Add the storage
                StorageItemInfoUserControl control = CreateDataStorageControl(info);
                control.Name =
                    string.Format(
                        CultureInfo.InvariantCulture, "DataStorageControl{0}",
                        i);
                // Storage and transition controls alternate, so storage controls land at even
                // positions and halving gives the item's place in the chain: for i = 2 the panel
                // already holds s0, t0, s1, t1, Add returns 4 and Index becomes 2.
                int newIndex = this.main.Children.Add(control);

                // Set the index of the storage item.
                info.Index = (int)(newIndex / 2);

                // Select first control
                if (i == 0)
                {
                    // With selection allowed this marks the first control and raises
                    // SelectionChanged for it, unless it already counted as selected.
                    SelectItem(control);
                }
                else
                {
                    // Later items are cleared explicitly so the first stays the only selected
                    // control.
                    control.Selected = false;
                }

                // If it is not the last item add a transition "Archive".
                if ((i + 1) < storageUIDataItems.Length)
                {
                    // Retention is shown in the largest whole unit: 2880 minutes gives 2 days, 120
                    // gives 2 hours, 90 gives 90 minutes, and 0 is divisible by 1440 so it shows
                    // as 0 days.
                    string transition = string.Empty;
                    if (info.RetainMinutes % (60 * 24) == 0)
                    {
                        transition = string.Format(
                            CultureInfo.InvariantCulture, MediaStorageResources.ArchiveTransitionFormat,
                            info.RetainMinutes / (60 * 24), MediaStorageResources.Days);
                    }
                    else if (info.RetainMinutes % 60 == 0)
                    {
                        transition = string.Format(
                            CultureInfo.InvariantCulture, MediaStorageResources.ArchiveTransitionFormat,
                            info.RetainMinutes / 60, MediaStorageResources.Hours);
                    }
                    else
                    {
                        transition = string.Format(
                            CultureInfo.InvariantCulture,
                            MediaStorageResources.ArchiveTransitionFormat, info.RetainMinutes,
                            MediaStorageResources.Minutes);
                    }

                    // The label's name reuses i, pairing it with DataStorageControl{i} before it.
                    Control transitionControl = CreateTransitionControl(transition);
                    transitionControl.Name =
                        string.Format(
                            CultureInfo.InvariantCulture, "TransitionControl{0}",
                            i);
                    this.main.Children.Add(transitionControl);
                }
                else // Last item displays a "delete" transition instead.
                {
                    // Same unit choice as the archive branch, but the last item's label uses
                    // DeleteTransitionFormat.
                    string transition = string.Empty;
                    if (info.RetainMinutes % (1440) == 0)
                    {
                        transition = string.Format(
                            CultureInfo.InvariantCulture, MediaStorageResources.DeleteTransitionFormat,
                            info.RetainMinutes / (1440), MediaStorageResources.Days);
                    }
                    else if (info.RetainMinutes % 60 == 0)
                    {
                        transition = string.Format(
                            CultureInfo.InvariantCulture, MediaStorageResources.DeleteTransitionFormat,
                            info.RetainMinutes / 60, MediaStorageResources.Hours);
                    }
                    else
                    {
                        transition = string.Format(
                            CultureInfo.InvariantCulture,
                            MediaStorageResources.DeleteTransitionFormat, info.RetainMinutes,
                            MediaStorageResources.Minutes);
                    }

                    Control transitionControl = CreateTransitionControl(transition);
                    transitionControl.Name =
                        string.Format(
                            CultureInfo.InvariantCulture, "TransitionControl{0}",
                            i);
                    this.main.Children.Add(transitionControl);
                }
            }

            // Add the final item.
            Control trash = CreateFinalControl();
            // Added even for an empty array, in which case the panel holds only this control and
            // nothing is selected.
            trash.Name = string.Format(CultureInfo.InvariantCulture, "FinalControl0");
            this.main.Children.Add(trash);
        }

        /// <summary>
        /// These three subscriptions must stay in step with the removals in ClearContent, or
        /// cleared controls would keep invoking this control's handlers.
        /// </summary>
        private StorageItemInfoUserControl CreateDataStorageControl(StorageItemUIDataInfo info)
        {
            var control = new StorageItemInfoUserControl
            {
                DataContext = info
            };
            control.MouseDoubleClick += new MouseButtonEventHandler(this.StorageItemInfoUserControl_MouseDoubleClick);
            control.GotFocus += this.storageItemInfoUserControl_GotFocus;
            control.SizeChanged += progressBar_SizeChanged;

            return control;
        }

        /// <summary>
        /// Only a width change recomputes the rectangle; height-only changes leave it as it was.
        /// </summary>
        private void progressBar_SizeChanged(object sender, SizeChangedEventArgs args)
        {
            // Resize the additional rectangle when the control's size is changed.
            StorageItemInfoUserControl progressBar;
            StorageItemUIDataInfo info;
            
            progressBar = (StorageItemInfoUserControl) sender;
            info = progressBar.DataContext as StorageItemUIDataInfo;
            
            if(info != null && args.WidthChanged)
            {
                // The rectangle covers the same share of the width as ProgressValueAdditional of
                // ProgressMaxValue: width 200, additional 25 and maximum 100 give 50; a maximum of
                // 0 gives width 0 instead of dividing by zero.
                progressBar.AdditionalRectangle.Width = info.ProgressMaxValue != 0
                                                            ? (long)((args.NewSize.Width * info.ProgressValueAdditional) /
                                                              info.ProgressMaxValue)
                                                            : 0L;
                // Height tracks the new height less 2, so a control 20 high gets an 18-high
                // rectangle.
                progressBar.AdditionalRectangle.Height = args.NewSize.Height - 2;
            }
        }

        /// <summary>
        /// Focus drives selection, so clicking or tabbing into a storage control selects it when
        /// selection is allowed.
        /// </summary>
        private void storageItemInfoUserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selects the control that has focus.
            var control = sender as StorageItemInfoUserControl;
            SelectItem(control);
        }

        /// <summary>
        /// Returns the first storage control whose Selected flag is set; transition and trash
        /// controls fail the type test and are ignored.
        /// </summary>
        private StorageItemInfoUserControl GetSelectedStorageItem()
        {
            foreach (object child in this.main.Children)
            {
                var childControl = child as StorageItemInfoUserControl;
                if (childControl != null)
                {
                    if (childControl.Selected)
                    {
                        return childControl;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Disallowed selection is a silent no-op, which also suppresses the SelectionChanged
        /// event.
        /// </summary>
        private void SelectItem(StorageItemInfoUserControl item)
        {
            if (AllowSelection == false)
            {
                return;
            }

            // Clearing the old flag before setting the new one keeps a single selected storage
            // control.
            StorageItemInfoUserControl current = GetSelectedStorageItem();
            if (current != null)
            {
                current.Selected = false;
            }

            if (item != null)
            {
                item.Selected = true;
            }

            // The event fires only when selection moves to a different control; reselecting the
            // current one clears and resets its flag without raising anything.
            if (current != item)
            {
                StorageItemUIDataInfo info = item.DataContext as StorageItemUIDataInfo;
                OnSelectionChanged(new StorageItemUIEventArgs(info));
            }
        }

        /// <summary>
        /// InfoText writes straight into the new control's text1 element.
        /// </summary>
        private static Control CreateTransitionControl(string text)
        {
            var control = new MediaTransitionUserControl
            {
                InfoText = text
            };

            return control;
        }

        /// <summary>
        /// Holds no data and gets no handlers, so ClearContent needs no cleanup for it.
        /// </summary>
        private static Control CreateFinalControl()
        {
            var control = new MediaTrashUserControl();

            return control;
        }

        private void StorageItemInfoUserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The DataContext was set in CreateDataStorageControl, so info is the array element
            // passed to SetContent for this control.
            var control = sender as StorageItemInfoUserControl;
            var info = control.DataContext as StorageItemUIDataInfo;
            OnStorageItemDoubleClick(new StorageItemUIEventArgs(info));
        }
    }
}
