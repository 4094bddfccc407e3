using VideoOS.UI.Common.WPF.Timeline.Control.Controllers;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.Timeline.Cache;

namespace VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.Layers
{
    /// <summary>
    /// Base class after all layer componentes must extend, in order to grasp the TimeAndSpanController, AppearanceAndBehaviourController and TimelineCache.
    /// </summary>
    public class LayerBase : Grid
    {
        /// <summary>
        /// Null until Init; layers must not read TimelineCache before then.
        /// </summary>
        private ITimelineSequenceCache _timelineCache;

        /// <summary>
        /// The time and span controller.
        /// </summary>
        private TimeAndSpanController _timeAndSpanController = new TimeAndSpanController();
        /// <summary>
        /// The appearance and behaviour controller
        /// </summary>
        private AppearanceAndBehaviourController _appearanceAndBehaviourController = new AppearanceAndBehaviourController();

        /// <summary>
        /// Initializes the <see cref="LayerBase"/> class.
        /// </summary>
        public LayerBase()
        {

        }

        /// <summary>
        /// Gets the time and span instance.
        /// </summary>
        /// <value>The time and span controller instance.</value>
        public TimeAndSpanController TimeAndSpanController
        {
            get
            {
                return _timeAndSpanController;
            }
        }

        /// <summary>
        /// Gets the appearance and behaviour controller instance.
        /// </summary>
        /// <value>The appearance and behaviour controller instance.</value>
        public AppearanceAndBehaviourController AppearanceAndBehaviourController
        {
            get
            {
                return _appearanceAndBehaviourController;
            }
        }

        /// <summary>
        /// Gets the timeline cache.
        /// </summary>
        /// <value>The timeline cache.</value>
        public ITimelineSequenceCache TimelineCache
        {
            get { return _timelineCache; }
        }

        /// <summary>
        /// Initializes the layer with some parameters coming from the upper controllers and TimelineArea.
        /// </summary>
        /// <param name="timeAndSpanController">The time and span controller instance.</param>
        /// <param name="appearanceAndBehaviourController">The appearance and behaviour controller instance.</param>
        /// <param name="timelineCache">The timeline cache.</param>
        public virtual void Init(TimeAndSpanController timeAndSpanController, AppearanceAndBehaviourController appearanceAndBehaviourController, ITimelineSequenceCache timelineCache)
        {
            //sets the controllers
            _timeAndSpanController = timeAndSpanController;
            // Stores the references as given; layers see the same instances as TimelineArea and
            // every other layer.
            _appearanceAndBehaviourController = appearanceAndBehaviourController;

            _timelineCache = timelineCache;
        }

        /// <summary>
        /// Closes this instance..
        /// </summary>
        public virtual void Close()
        {
        }
    }
}
