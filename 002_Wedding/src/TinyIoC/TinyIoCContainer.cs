/*
 * Resolve looks the requested type up in _registrations and acts on what it finds. With no entry
 * it builds the type itself, and with a non-singleton entry it builds the registered
 * implementation. With a singleton entry it builds once and keeps the object in that entry's
 * Instance. Building goes through Construct, which calls Resolve for each constructor parameter,
 * so one call can create a whole graph of classes. Registering a type again replaces its entry, so
 * later resolves no longer see an object cached in the old one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Wedding.TinyIoC
{
    /// <summary>
    /// A small dependency container. An interface or abstract type registered with its
    /// implementation gives one shared instance; a class registered by itself, or not registered
    /// at all, is built anew on each resolve, with its constructor parameters resolved in turn.
    /// </summary>
    public class TinyIoCContainer
    {
        /// <summary>
        /// Keyed by the type callers ask for, and guarded by locking the dictionary itself so that
        /// lookups and writes from several threads don't interleave.
        /// </summary>
        private readonly Dictionary<Type, RegisterOptions> _registrations = new Dictionary<Type, RegisterOptions>();

        public RegisterOptions Register<RegisterType>() where RegisterType : class
        {
            return Register(typeof(RegisterType), typeof(RegisterType));
        }

        public RegisterOptions Register<RegisterType, RegisterImplementation>()
            where RegisterType : class
            where RegisterImplementation : class, RegisterType
        {
            return Register(typeof(RegisterType), typeof(RegisterImplementation));
        }

        public RegisterOptions Register<RegisterType>(RegisterType instance) where RegisterType : class
        {
            // The implementation type comes from the object itself, so a derived object registered
            // as its base keeps its derived type. Instance is filled at once, so Resolve never
            // constructs this type, and a null instance throws at GetType.
            var options = Register(typeof(RegisterType), instance.GetType()).AsSingleton();
            options.Instance = instance;
            return options;
        }

        public RegisterType Resolve<RegisterType>() where RegisterType : class
        {
            return (RegisterType)Resolve(typeof(RegisterType));
        }

        public object Resolve(Type resolveType)
        {
            RegisterOptions options;
            lock (_registrations)
            {
                _registrations.TryGetValue(resolveType, out options);
            }

            // An unregistered concrete class is built anew on every call, while an unregistered
            // interface or abstract type makes Construct throw.
            if (options == null)
                return Construct(resolveType);

            if (!options.IsSingleton)
                return Construct(options.ImplementationType);

            lock (options)
            {
                // Locking the entry means two threads resolving the same singleton at once get one
                // object; the lock stays held while that object's dependencies are built.
                return options.Instance ?? (options.Instance = Construct(options.ImplementationType));
            }
        }

        private RegisterOptions Register(Type registerType, Type implementationType)
        {
            // Only the registered type sets the default: an interface registered with its class
            // becomes a singleton, while a class registered by itself does not until AsSingleton
            // is called.
            var options = new RegisterOptions(implementationType, registerType.IsInterface() || registerType.IsAbstract());
            lock (_registrations)
            {
                _registrations[registerType] = options;
            }
            return options;
        }

        /// <summary>
        /// Uses the public constructor with the most parameters.
        /// </summary>
        private object Construct(Type implementationType)
        {
            if (!implementationType.IsClass() || implementationType.IsAbstract())
                throw new InvalidOperationException($"Unable to resolve type: {implementationType.FullName}");

            var constructor = implementationType.GetTypeInfo().DeclaredConstructors
                .Where(c => c.IsPublic && !c.IsStatic)
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault();
            if (constructor == null)
                throw new InvalidOperationException($"No public constructor for type: {implementationType.FullName}");

            // Parameters are resolved in order through Resolve, so registered interfaces among
            // them follow the same singleton rules as a direct resolve.
            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
            return constructor.Invoke(arguments);
        }

        public sealed class RegisterOptions
        {
            internal RegisterOptions(Type implementationType, bool isSingleton)
            {
                ImplementationType = implementationType;
                IsSingleton = isSingleton;
            }

            internal Type ImplementationType { get; }

            internal bool IsSingleton { get; private set; }

            internal object Instance { get; set; }

            public RegisterOptions AsSingleton()
            {
                IsSingleton = true;
                return this;
            }
        }
    }
}
