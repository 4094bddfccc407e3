using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace VideoOS.Administration.AddIn.ConfigReports
{
    /// <summary>
    /// This is a helper class-type that can be used to calculate 
    /// a percent loading progess value for reports, 
    /// based on logic where the progress can habe several levels.
    /// The calculation here assumes that all higher levels 
    /// will only increase when the next lower level has finished.
    /// For each level is specified how many steps there are to be done, 
    /// then calling the calculation function with the current number of steps done
    /// will result in a percent value for the total progress.
    /// </summary>
    public class ProgressCalculator
    {
        /// <summary>
        /// Levels are ordered from outermost to innermost; each level's share of the bar is derived
        /// from the level before it.
        /// </summary>
        private List<ProgressLevel> _progressLevels;
        private List<ProgressLevel> ProgressLevels
        {
            get
            {
                return _progressLevels;
            }
            set
            {
                _progressLevels = value;
            }
        }

        /// <summary>
        /// Construct a ProgressCalculator 
        /// with an empty progress-levels list.
        /// </summary>
        public ProgressCalculator()
        {
            ProgressLevels = new List<ProgressLevel>();
        }

        /// <summary>
        /// Construct a ProgressCalculator 
        /// with the argument-list specifying the number of steps for each consequtively increering level.
        /// </summary>
        /// <param name="steps">A variable-argument list where each item defines the number of steps that it takes for the next level to reach 100%</param>
        public ProgressCalculator(params int [] steps) : this()
        {
            if (steps == null)
            {
                return;
            }
            foreach (int s in steps)
            {
                AddLevel(s);
            }
        }

        /// <summary>
        /// Add next level progress size in steps.
        /// The supplied steps define how many steps it takes for this level to reach 100%.
        /// </summary>
        /// <param name="steps">number of steps that must be completed for this level to be 100% complete</param>
        public void AddLevel(int steps)
        {
            // Only the first level gets the whole 100%.
            if (ProgressLevels.Count == 0)
            {
                //For first level the full level part is 100%
                ProgressLevels.Add(new ProgressCalculator.ProgressLevel(steps, 100f));
            }
            else
            {
                //For next level the full level part is equally distributed in a way that the height 
                //of each next steps equals the height of each previous step.
                float fullLevelInPercent = ProgressLevels[ProgressLevels.Count - 1].FullLevelInPercent / ProgressLevels[ProgressLevels.Count - 1].Steps;
                ProgressLevels.Add(new ProgressCalculator.ProgressLevel(steps, fullLevelInPercent));
            }
        }

        /// <summary>
        /// Sets the number of steps for the last level.
        /// </summary>
        /// <param name="steps"></param>
        public void SetLastLevelSteps(int steps)
        {
            // The share of the last level is kept when its step count changes, so only that
            // level's step size is affected.
            if (ProgressLevels.Count == 0)
            {
                throw new InvalidOperationException("Cannot set number of steps because there are no levels.");
            }
            ProgressLevels[ProgressLevels.Count - 1].Steps = steps;
        }

        /// <summary>
        /// Calculates progress.
        /// </summary>
        /// <param name="currentStepsList">
        /// A variable-argument list where each item specifies the number of steps finished so far.
        /// The current progress calculation takes place from a starting point at the left side and moves up to the right,
        /// meaning that the percent progress will only increase when each next level increase. 
        /// </param>
        /// <returns>Percent value between 0 and 100</returns>
        public int CalculatePercentProgress(params int [] currentStepsList)
        {
            // Exactly one count is required per level, in the same order in which the levels were
            // added.
            if (currentStepsList == null)
            {
                throw new ArgumentNullException("currentStepsList");
            }
            if (currentStepsList.Length != ProgressLevels.Count)
            {
                throw new ArgumentException("Number of items in the 'numberOfStepsDone' array must not differ from the number of progress levels.");
            }
            float total = 0f;
            //Start at the lowest level where the progress is up to the left and move to the right (up)
            for (int i = 0; i < currentStepsList.Length; i++)
            {
                //Calculate % done for this step
                total += (Math.Max(Math.Min(currentStepsList[i], ProgressLevels[i].Steps), 0) * ProgressLevels[i].FullLevelInPercent) / ProgressLevels[i].Steps;

                // Make sure that the total does not exceed 100 % at any point.
                // This is important because if e.g. first item is 2% low and second item is 2 % high,
                // then if these two items are calculated before making the next levels come into play,
                // the percentages may show e.g. 96% and 106% out of a total of 200 percent.
                // So we have to make sure that it does not exceed 100 percent in any calculations.
                total = Math.Min(total, 100);
            }
            
            // Math.Round rounds halves to even, so 62.5 becomes 62.
            return Convert.ToInt32(Math.Round(total), CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A progress level that contains an internal total of steps that is used for all sub-processes.
        /// The level also contains the accumulated height of the level in percent, 
        /// meaning that a full-height 100% level has a value of 100%, 
        /// and a half-height level has a value of 50%, and a quarter-height 25% etc.
        /// </summary>
        private class ProgressLevel
        {
            /// <summary>
            /// Number of steps that must be completed for this level to be 100% complete.
            /// </summary>
            public int Steps { get; set; }

            /// <summary>
            /// Value that specifies for which percentage a level is full 
            /// (relative to how much of the whole 100% bar that is used for this level).
            /// Example: if the bar is 1/4 of the progress bar, then the value for a full level should be 25.
            /// </summary>
            public float FullLevelInPercent { get; set; }

            /// <summary>
            /// Only values above 100 are rejected; negative or zero shares and any step count are
            /// accepted.
            /// </summary>
            public ProgressLevel(int steps, float fullLevelInPercent)
            {
                if (fullLevelInPercent > 100)
                {
                    throw new ArgumentException("fullLevelInPercent cannot be greater than 100.");
                }
                this.Steps = steps;
                this.FullLevelInPercent = fullLevelInPercent;
            }
        }
    }
}
