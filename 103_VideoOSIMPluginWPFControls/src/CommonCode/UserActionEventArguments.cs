using System.Collections.Generic;

namespace VideoOS.IM.Plugin.WPFControls.CommonCode
{
    /// <summary>
    /// User Action Event Arguments
    /// </summary>
    public class UserActionEventArguments<TObjectInstanceType, TActionType>
    {
        /// <summary>
        /// Action Id
        /// </summary>
        public TActionType ActionId { get; set; }

        /// <summary>
        /// Selected Object Instance
        /// </summary>
        public TObjectInstanceType SelectedObjectInstance { get; set; }

        /// <summary>
        /// Selected Multiple Object Instances
        /// </summary>
        public List<TObjectInstanceType> MultiSelectedObjectInstance { get; set; }

        /// <summary>
        /// Who Requested that user action
        /// </summary>
        public object ControlSender { get; set; }
        
        /// <summary>
        /// Constructor of UserActionEventArguments
        /// </summary>
        /// <param name="inControlSender"></param>
        /// <param name="inSelectedObjectInstance"></param>
        /// <param name="inActionId"></param>
        /// <param name="inMultiSelectedObjectInstance"></param>
        public UserActionEventArguments(object inControlSender, TObjectInstanceType inSelectedObjectInstance, TActionType inActionId
                                                    , List<TObjectInstanceType> inMultiSelectedObjectInstance = null)
        {
            // The multi-selection list is kept as passed, not copied, and stays null when it is
            // omitted.
            this.ControlSender = inControlSender;
            this.SelectedObjectInstance = inSelectedObjectInstance;
            MultiSelectedObjectInstance = inMultiSelectedObjectInstance;
            ActionId = inActionId;
        }
        

    }
}
