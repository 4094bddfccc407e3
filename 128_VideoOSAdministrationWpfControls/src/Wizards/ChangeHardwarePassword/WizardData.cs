/*
 * Holds the state that the wizard's page view models share: the handler, password generator and
 * dispatcher passed in, plus the selected hardware, the requested operations and the outcome flag.
 * The pages lock SynchronizationObject around most reads and writes of the mutable parts.
 */
using System;
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Windows.Threading;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    internal class WizardData
    {
        /// <summary>
        /// Public, so every page locks the same object around SelectedHardware and
        /// HasAnyPasswordBeenChanged.
        /// </summary>
        public readonly object SynchronizationObject = new object();

        private readonly IChangeHardwarePasswordHandler m_handler;
        private readonly VideoOS.Common.Integration.IPasswordGenerator m_passwordGenerator;

        private readonly Dispatcher m_dispatcher;

        /// <summary>
        /// A set, so the same hardware details added twice are kept once, as far as
        /// HardwareObjectDetails equality decides.
        /// </summary>
        public readonly HashSet<HardwareObjectDetails> SelectedHardware = new HashSet<HardwareObjectDetails>();
        /// <summary>
        /// Null until a run finishes, then true unless the overall status was Error.
        /// </summary>
        public bool? HasAnyPasswordBeenChanged;

        public ChangeHardwarePasswordOperations RequestedOperations;

        public WizardData(IChangeHardwarePasswordHandler handler, VideoOS.Common.Integration.IPasswordGenerator generator, Dispatcher dispatcher)
        {
            m_handler = handler;
            m_passwordGenerator = generator;
            m_dispatcher = dispatcher;
        }

        // Only valid within lock.
        //
        // Creates a copy of the structure 'other'
        //
        // Forwards any underlying exceptions.
        internal WizardData([NotNull] WizardData other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }
            // Takes the new instance's own lock, which no other thread can hold yet. It does not
            // lock other.
            lock (SynchronizationObject)
            {
                m_handler = other.Handler;
                m_dispatcher = other.m_dispatcher;
                // The set is copied, but its HardwareObjectDetails items are shared, so a change
                // such as PasswordChangeSucceeded shows in both copies.
                foreach (var item in other.SelectedHardware)
                {
                    SelectedHardware.Add(item);
                }
                HasAnyPasswordBeenChanged = other.HasAnyPasswordBeenChanged;
                RequestedOperations = other.RequestedOperations;
            }
        }

        public IChangeHardwarePasswordHandler Handler
        {
            get { return m_handler; }
        }

        public VideoOS.Common.Integration.IPasswordGenerator PasswordGenerator
        {
            get { return m_passwordGenerator; }
        }

        public Dispatcher Dispatcher
        {
            get { return m_dispatcher; }
        }
    }
}
