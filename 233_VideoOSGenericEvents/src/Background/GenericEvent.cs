/*
 * Holds one generic event definition: its name, the regular expression a received record must
 * match, the priority that groups matches, and the Guid of the data source whose records it
 * applies to. Values are set only by the public constructor and are read-only afterwards.
 */
using System;

namespace VideoOS.Generic.Events.Background
{
    public class GenericEvent
    {
        protected GenericEvent()
        {
        }

        public GenericEvent(string name, string regularExpression, int priority, Guid dataSource)
        {
            _name = name;
            _regularExpression = regularExpression;
            _priority = priority;
            _dataSource = dataSource;
        }

        private string _name;
        public string Name
        {
            get { return _name; }
        }

        private string _regularExpression;
        public string RegularExpression
        {
            get { return _regularExpression; }
        }

        private int _priority;
        public int Priority
        {
            get { return _priority; }
        }

        private Guid _dataSource;
        public Guid DataSource
        {
            get { return _dataSource; }
        }
    }
}
