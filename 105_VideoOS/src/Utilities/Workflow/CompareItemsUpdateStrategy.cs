namespace VideoOS.Utilities.Workflow
{
    /// <summary>
    /// Decides whether something must be fetched again by comparing its decision items with the values saved at the
    /// last fetch: an update is needed when any item differs (or an update was forced), and then every item's newest
    /// value is saved as the one to compare with next time.
    /// </summary>
    public abstract class CompareItemsUpdateStrategy
    {
        /// <summary>
        /// The compared values; the derived strategy fills it.
        /// </summary>
        protected IDecisionItem[] _decisionItems = new IDecisionItem[0];

        private bool _forceUpdate;

        /// <summary>
        /// Reads every item's newest value; true, with the newest values saved, when one differs or an update was forced.
        /// </summary>
        public bool IsUpdateNeeded()
        {
            var isDifferent = _forceUpdate;
            foreach (var item in _decisionItems)
            {
                item.CalculateNewValue();
                isDifferent |= item.IsDifferent();
            }

            if (isDifferent)
            {
                foreach (var item in _decisionItems)
                {
                    item.SaveNewValue();
                }
                _forceUpdate = false;
            }

            return isDifferent;
        }

        /// <summary>
        /// The next decision asks for an update whatever the values.
        /// </summary>
        public void ForceUpdate()
        {
            _forceUpdate = true;
        }

        /// <summary>
        /// The newest value read of the item at the index.
        /// </summary>
        protected T GetValue<T>(int index)
        {
            return (T)_decisionItems[index].GetNewestValue();
        }
    }
}
