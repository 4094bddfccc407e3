// Stand-in for the TinyIoC container (no registry serves it). It holds only what the client code
// calls: Current, Register of an instance (optionally named), of an interface-to-class mapping and
// of a factory, Resolve and ResolveAll. Written from those callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TinyIoC
{
    /// <summary>
    /// Named arguments handed to a factory registration; the callers' factories take it and ignore it.
    /// </summary>
    public sealed class NamedParameterOverloads : Dictionary<string, object>
    {
    }

    /// <summary>
    /// Lets a registration be changed after it is made.
    /// </summary>
    public sealed class RegisterOptions
    {
        private readonly TinyIoCContainer.Registration _registration;

        internal RegisterOptions(TinyIoCContainer.Registration registration)
        {
            _registration = registration;
        }

        /// <summary>
        /// Every resolve builds a new object instead of sharing one.
        /// </summary>
        public RegisterOptions AsMultiInstance()
        {
            _registration.Singleton = false;
            return this;
        }
    }

    /// <summary>
    /// A registry of services by type and name. A class mapping gives one shared object unless
    /// made multi-instance; a factory runs on each resolve; an instance is returned as it is.
    /// Concrete classes that are not registered are built with the constructor whose parameters
    /// can all be resolved, the longest first.
    /// </summary>
    public sealed class TinyIoCContainer
    {
        internal sealed class Registration
        {
            public Type Type;
            public string Name;
            public Func<TinyIoCContainer, object> Create;
            public bool Singleton;
            public object Instance;
        }

        private readonly object _lock = new object();
        private readonly List<Registration> _registrations = new List<Registration>();

        /// <summary>
        /// The application's container.
        /// </summary>
        public static TinyIoCContainer Current { get; } = new TinyIoCContainer();

        public RegisterOptions Register<RegisterType>(RegisterType instance) where RegisterType : class
        {
            return Register(instance, string.Empty);
        }

        public RegisterOptions Register<RegisterType>(RegisterType instance, string name) where RegisterType : class
        {
            return Add(typeof(RegisterType), name, c => instance, false);
        }

        public RegisterOptions Register<RegisterType, RegisterImplementation>()
            where RegisterType : class
            where RegisterImplementation : class, RegisterType
        {
            return Add(typeof(RegisterType), string.Empty, c => c.Construct(typeof(RegisterImplementation)), true);
        }

        public RegisterOptions Register<RegisterType>(Func<TinyIoCContainer, NamedParameterOverloads, RegisterType> factory) where RegisterType : class
        {
            return Add(typeof(RegisterType), string.Empty, c => factory(c, new NamedParameterOverloads()), false);
        }

        public ResolveType Resolve<ResolveType>() where ResolveType : class
        {
            return (ResolveType)Resolve(typeof(ResolveType));
        }

        /// <summary>
        /// Resolves every registration of the type, named or not, in the order they were made.
        /// </summary>
        public List<ResolveType> ResolveAll<ResolveType>() where ResolveType : class
        {
            List<Registration> registrations;
            lock (_lock)
            {
                registrations = _registrations.Where(r => r.Type == typeof(ResolveType)).ToList();
            }

            return registrations.Select(r => (ResolveType)Get(r)).ToList();
        }

        private RegisterOptions Add(Type type, string name, Func<TinyIoCContainer, object> create, bool singleton)
        {
            var registration = new Registration { Type = type, Name = name, Create = create, Singleton = singleton };
            lock (_lock)
            {
                // A new registration under the same type and name replaces the old one.
                _registrations.RemoveAll(r => r.Type == type && r.Name == name);
                _registrations.Add(registration);
            }

            return new RegisterOptions(registration);
        }

        private Registration Find(Type type)
        {
            lock (_lock)
            {
                return _registrations.FirstOrDefault(r => r.Type == type && r.Name == string.Empty);
            }
        }

        private object Get(Registration registration)
        {
            if (!registration.Singleton)
            {
                return registration.Create(this);
            }

            lock (registration)
            {
                return registration.Instance ?? (registration.Instance = registration.Create(this));
            }
        }

        private object Resolve(Type type)
        {
            var registration = Find(type);
            if (registration != null)
            {
                return Get(registration);
            }

            if (IsConstructible(type))
            {
                return Construct(type);
            }

            throw new InvalidOperationException("Unable to resolve type: " + type.FullName);
        }

        private bool CanResolve(Type type)
        {
            return Find(type) != null || IsConstructible(type);
        }

        private static bool IsConstructible(Type type)
        {
            return type.IsClass && !type.IsAbstract && type != typeof(string);
        }

        private object Construct(Type type)
        {
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType)));
            if (constructor == null)
            {
                throw new InvalidOperationException("No constructor of " + type.FullName + " can be called with resolvable arguments.");
            }

            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }
    }
}
