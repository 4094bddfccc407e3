using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.DesignTime
{
    /// <summary>
    /// Base for the panel models below. Its string must keep naming the runtime base type, which no
    /// compiler check enforces.
    /// </summary>
    [DesignTimeDataType("VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PanelViewModelBase")]
    public class PanelViewModelBase : ViewModelBase
    {
        public double Height { get; set; }

    /// <summary>
    /// True if a panel is available i.e. shows up on the SideListBar. 
    /// Used in SidePanelsHostView.
    /// </summary>
        public bool IsAvailable { get; set; }

        /// <summary>
        /// True if the options in the option dialog allows for the panel to be use by the end user. Not used in the UX.
        /// </summary>
        public bool IsOptionEnabled { get; set; }

        /// <summary>
        /// True if the panel is visible i.e. shows up on the SideListBar. Governed by IsOptionEnabled.
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary> True if the panel is open i.e. shows its expanded content <see cref="IsAvailable"/></summary>
        public bool IsOpen { get; set; }
        
        public OptionId OptionId { get; set; }

        /// <summary>
        /// True if the first panel in the sequence of the same kind - Used initially when opening the side panel to find first one.
        /// </summary>
        public bool IsInitiallyOpen { get; set; }

        /// <summary>
        /// True if panel is open - translated to IsOpen in UX.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Identifies the sorting order of the panels. Written to options - after a Drag'n'Drop.
        /// </summary>
        public int OrderFactor { get; set; }

        /// <summary>
        /// False if the datatype is not based on the SidePanelViewModelBase. 
        /// Also used when panel is draged around. Blocks off the possiblitiy of drag the panel to an invalid dropposition i.e. False.
        /// </summary>
        public bool IsInSetupState { get; set; }

        /// <summary>
        /// Null until assigned, since no constructor sets it.
        /// </summary>
        public CommandTrigger BringIntoViewTrigger { get; set; }
    }
}
