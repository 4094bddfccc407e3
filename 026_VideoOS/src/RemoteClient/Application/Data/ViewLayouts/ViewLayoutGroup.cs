/*
 * Read-only pair of a layout group Id and name; ViewLayoutsManager keys its group dictionary by
 * this Id, so adding a second group with the same Id throws.
 */
namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    public class ViewLayoutGroup
    {
        private System.Guid _id;
        private string _name = "";

        public ViewLayoutGroup(System.Guid id, string name)
        {
            _id = id;
            _name = name;
        }

        public System.Guid Id
        {
            get
            {
                return _id;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }
    }
}
