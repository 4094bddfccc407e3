/*
 * Serializable identity of a view layout group: a Guid Id and a display name, both freely settable
 * and not validated.
 */
using System;

namespace VideoOS.RemoteClient.Data.ViewLayout
{
    [Serializable]
    public class ViewLayoutGroup
    {
        private Guid _id;

        /// <summary>
        /// Id for layout group.
        /// </summary>
        public Guid Id
        {
            get => _id;
            set => _id = value;
        }

        private string _name;

        public string Name
        {
            get => _name;
            set => _name = value;
        }
    }
}
