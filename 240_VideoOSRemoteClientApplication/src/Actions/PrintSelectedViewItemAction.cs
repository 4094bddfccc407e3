/*
 * Prints the content shown in the selected view item of the views tab workroom, and decides
 * whether printing is allowed there. PrintSelectedViewItem goes from the workroom to its selected
 * view item, then to that item's content holder. It asks IsPrintEnable for permission and only
 * then calls Print. IsPrintEnable combines the content type's printable flags for setup, live or
 * browse, the camera's browse right in playback or async browse mode, and the availability of the
 * live or browse option. MethodInfo finds PrintSelectedViewItem by its name string, so renaming
 * that method makes the lookup return null.
 */
using System.Reflection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Properties;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.Common.Plugin;


namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Perform the action.
    /// Only works in main window
    /// Print the selected item
    /// </summary>
    public class PrintSelectedViewItemAction : ActionBase, IButtonAction
    {
        /// <summary>
        /// Definition of unique id and license requirement
        /// </summary>
        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        /// <summary>
        /// Method to invoke for API
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("PrintSelectedViewItem"); }
        }

        /// <summary>
        /// Action group for placement
        /// </summary>
        public override IActionGroup Group
        {
            get { return ActionGroupManager.ViewsGroup; }
        }

        // Unique instance id for this action
        /// <summary>
        /// Unique id for this action
        /// </summary>
        public override System.Guid Id => new System.Guid("F9ECA679-A9B5-44B1-8621-C0198CD68647");

        /// <summary>
        /// Action is available in API
        /// </summary>
        public override bool ApiVisible { get { return true; } }

        /// <summary>
        /// Action to print the selected view item
        /// </summary>
        public void PrintSelectedViewItem()
        {
            if (!IsReady)
                return;

            if (!(SelectedWorkroom is ViewsTabWorkroom))
                return;

            var viewItem = SelectedWorkroom.ViewSelector.SelectedViewItem;
            if (viewItem != null)
            {
                // The content holder is looked up for this workroom; a null result means the item
                // shows nothing here, and nothing is printed.
                var contentHolder = viewItem.GetContentHolder(SelectedWorkroom);
                if (contentHolder != null)
                {
                    if (IsPrintEnable(SelectedWorkroom, contentHolder))
                    {
                        contentHolder.Print();
                    }
                }
            }
        }

        #region Button Support
        /// <summary>
        /// Button should be included in export
        /// </summary>
        public bool IncludeInExport => true;

        #endregion

        /// <summary>
        /// Determine if Print is enabled for this content holder
        /// </summary>
        internal static bool IsPrintEnable(IWorkroom workroom, ContentHolderBase contentHolder)
        {
            var contentType = ContentTypesManager.GetContentTypeUsingViewItem(contentHolder.ViewItem);
            if (contentType != null)
            {
                // Camera holders in playback or async browse mode need browse access on the
                // device; with no CameraDevice this check is skipped and the later checks decide.
                if (contentHolder is CameraContentHolder cch)
                {
                    if (workroom.WorkSpaceController.IsPlayback || cch.AsyncBrowseMode)
                    {
                        if (cch.CameraDevice != null)
                        {
                            if (!cch.CameraDevice.CameraAccess.Browse)
                                return false;
                        }
                    }
                }

                // In setup state only PrintableSetup counts, and the option settings are not read.
                if (workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                {
                    if (contentType.PrintableSetup)
                        return true;
                }
                else
                {
                    // The context starts as browse and becomes live only in a live workspace,
                    // unless a camera holder there is in async browse mode. Example: live
                    // workspace with a camera in async browse mode gives ContextBrowse, so
                    // PrintableBrowse decides.
                    OptionId smartClientOptionId = OptionId.ContextBrowse;
                    if (workroom.WorkSpaceController.IsLive)
                    {
                        smartClientOptionId = OptionId.ContextLive;
                        if (contentHolder is CameraContentHolder cch2)
                        {
                            if (cch2.AsyncBrowseMode)
                                smartClientOptionId = OptionId.ContextBrowse;
                        }
                    }
                    bool isEnable = false;
                    if (smartClientOptionId == OptionId.ContextLive) // Live/Control
                        isEnable = contentType.PrintableLive;
                    else if (smartClientOptionId == OptionId.ContextBrowse)
                        isEnable = contentType.PrintableBrowse;
                    if (isEnable)
                    {
                        // Even when the content type allows printing, the option for that context
                        // must exist as an EnumOption whose value is Available; a missing or
                        // other-typed option gives false.
                        EnumOption enumOption = workroom.WindowManager.ControllerManager.ApplicationController.OptionManager.GetOption(smartClientOptionId) as EnumOption;
                        if (enumOption != null)
                        {
                            if ((OptionAvailable)enumOption.Value == OptionAvailable.Available)
                                return true;

                        }
                    }
                }
            }

            // Reached when no content type is found for the view item or any check above fails.
            return false;
        }


    }
}
