/*
 * Read-only id and name pair for a list, both fixed when it is constructed.
 */
using System;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels
{
    public class List
    {
        private Guid _id;
        private String _name;

        public List(Guid id, string name)
        {
            _id = id;
            _name = name;
        }

        public Guid Id { get { return _id; } }

        public String Name { get { return _name; } }
    }
}
