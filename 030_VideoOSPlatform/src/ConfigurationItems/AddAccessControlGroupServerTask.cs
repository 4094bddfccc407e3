using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// ServerTask specialization.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddAccessControlGroupServerTask : ServerTask
    {
        /// <summary>
        /// Logic constructor - not intended to be used directly.
        /// </summary>
        /// <param name="paramWrapper">wrapper object</param>
        internal AddAccessControlGroupServerTask(Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper): base(paramWrapper)
        {}

        /// <summary>
        /// Execute original ServerTask method
        /// </summary>
        /// <returns>New server task</returns>
        public ServerTask Execute()
        {
            // Runs the add with the current GroupName and GroupDescription values.
            return new ServerTask(Wrapper.ExecuteMethod("AddAccessControlGroup",null));
        }


        #region Properties
        /// <summary>
        /// 
        /// [RW]
        /// </summary>
        public string GroupName
        {
            get
            {
                return Wrapper.GetPropertyValue("GroupName");
            }

            set
            {
                Wrapper.SetPropertyValue("GroupName", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// 
        /// [RW]
        /// </summary>
        public string GroupDescription
        {
            get
            {
                return Wrapper.GetPropertyValue("GroupDescription");
            }

            set
            {
                Wrapper.SetPropertyValue("GroupDescription", value);
                // Both setters mark the wrapper dirty after storing the text.
                Wrapper.IsDirty = true;
            }
        }
        #endregion
    }
}
