using System;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    /// <summary>
    /// Static definition of View Layout groups
    /// </summary>
    public class ViewLayoutGroup
    {
        private Guid _id;
        private string _name = "";

        /// <summary>
        /// ViewLayoutGroup constructor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        public ViewLayoutGroup(Guid id, string name)
        {
            _id = id;
            _name = name;
        }

        /// <summary>
        /// Get view layout ID.
        /// </summary>
        public Guid Id { get { return _id; } }

        /// <summary>
        /// Get view layout name.
        /// </summary>
        public string Name { get { return _name; } }
    }
}
