using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// One tab of the system monitor thresholds: a category (server, camera, disk, storage) and the
    /// threshold rows of its rules.
    /// </summary>
    public interface IMultipleThresholdViewModel : IVmoUpdatable
    {
        /// <summary>
        /// The tab's header.
        /// </summary>
        string ThresholdCategory { get; }

        IEnumerable<IScaleThresholdViewModel> Thresholds { get; }
    }

    /// <summary>
    /// The threshold rows of one category; it is dirty when a row is, and saves and undoes the rows
    /// that are.
    /// </summary>
    public class MultipleThresholdViewModel : ViewModelBase, IMultipleThresholdViewModel
    {
        private readonly List<ScaleThresholdViewModel> _thresholds;

        public MultipleThresholdViewModel(string thresholdCategory, IEnumerable<ScaleThresholdViewModel> thresholds)
        {
            if (thresholds == null)
            {
                throw new ArgumentNullException(nameof(thresholds));
            }

            ThresholdCategory = thresholdCategory;
            _thresholds = thresholds.ToList();
        }

        public string ThresholdCategory { get; }

        public IEnumerable<IScaleThresholdViewModel> Thresholds => _thresholds;

        public bool IsDirty()
        {
            return _thresholds.Any(t => t.IsDirty());
        }

        public void Save()
        {
            foreach (ScaleThresholdViewModel threshold in _thresholds.Where(t => t.IsDirty()))
            {
                threshold.Save();
            }
        }

        public void Undo()
        {
            foreach (ScaleThresholdViewModel threshold in _thresholds.Where(t => t.IsDirty()))
            {
                threshold.Undo();
            }
        }
    }
}
