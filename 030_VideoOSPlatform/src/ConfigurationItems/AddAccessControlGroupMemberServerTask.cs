using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// ServerTask specialization.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddAccessControlGroupMemberServerTask : ServerTask
    {
        /// <summary>
        /// Logic constructor - not intended to be used directly.
        /// </summary>
        /// <param name="paramWrapper">wrapper object</param>
        internal AddAccessControlGroupMemberServerTask(Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper): base(paramWrapper)
        {}

        /// <summary>
        /// Execute original ServerTask method
        /// </summary>
        /// <returns>New server task</returns>
        public ServerTask Execute()
        {
            // Runs the task with whatever ItemSelection holds at the time and returns the
            // resulting task.
            return new ServerTask(Wrapper.ExecuteMethod("AddAccessControlGroupMember",null));
        }


        #region Properties
        /// <summary>
        /// 
        /// [RW]
        /// </summary>
        public string ItemSelection
        {
            get
            {
                return Wrapper.GetPropertyValue("ItemSelection");
            }

            set
            {
                Wrapper.SetPropertyValue("ItemSelection", value);
                // Marks the task wrapper as changed so the value set here is seen as unsaved
                // input.
                Wrapper.IsDirty = true;
            }
        }
        #endregion
    }
}
