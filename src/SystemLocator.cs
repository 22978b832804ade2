using System;
using System.Collections.Generic;
using System.Linq;
using Braravex.Engine;
using Braravex.Engine.RuntimeContext;
using UnityEngine;

namespace Braravex
{
    /// <summary>
    /// A collection of Systems. Acts as a preceived Singleton: Within the AppController a SystemLocator instance is 
    /// instantiated and loaded with the systems that are needed for the application, which can then be used throughout 
    /// the application via the AppController.
    /// Within the Systems itself, AppController can be referenced if they are needing others.
    /// </summary>
    public class SystemLocator
    {
        /// <summary>
        /// One instance per lookup type; adding the same key twice throws.
        /// </summary>
        private readonly Dictionary<Type, ISystem> systems;
        /// <summary>
        /// Kept separately so Tick does not scan every system. The order follows insertion.
        /// </summary>
        private readonly List<ITickableSystem> tickableSystems;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SystemLocator()
        {
            systems = new Dictionary<Type, ISystem>();
            tickableSystems = new List<ITickableSystem>();
        }

        /// <summary>
        /// Tick the tickable systems.
        /// </summary>
        public void Tick()
        {
            // Adding a system during a tick changes the list and throws from the enumerator.
            foreach (var system in tickableSystems)
            {
                system.Tick();
            }
        }

        /// <summary>
        /// Initialize all systems that have been added.
        /// </summary>
        public void Initialize()
        {
            // All dependency wiring runs before any Initialize, so every system can grab
            // references first and then initialize in any order.
            List<IDependencySystem> dependencySystems = systems.Values.Where(system => system is IDependencySystem).Select(system => (IDependencySystem)system).ToList();

            foreach (IDependencySystem dependencySystem in dependencySystems)
            {
                dependencySystem.SetSystemDependencies();
            }

            // The order of Dictionary values is not guaranteed, so Initialize must not rely on
            // other systems already being initialized.
            foreach (ISystem system in systems.Values)
            {
                system.Initialize();
            }
        }

        /// <summary>
        /// Reset all previously initialized systems.
        /// </summary>
        public void Reset()
        {
            // Systems stay registered and ticking after a reset; only their own state is cleared.
            foreach (var system in systems.Values)
            {
                system.Reset();
            }
        }

        /// <summary>
        /// Adds a System to the SystemLocator. Makes sure not to hold multiple instances of the same type.
        /// </summary>
        /// <typeparam name="TSystem">The System type that can be retrieved via Get.</typeparam>
        public void Add<TSystem>()
            where TSystem : ISystem, new()
        {
            Add(new TSystem());
        }

        /// <summary>
        /// Adds a System to the SystemLocator. Makes sure not to hold multiple instances of the same type. Includes the 
        /// instance in the preinitialization, this is important when there is a DependencySystem in use who must get a
        /// pointer on this System at preinitialization.
        /// </summary>
        /// <param name="system">The instance of TSystem to add. </param>
        /// <typeparam name="TSystem">The System type that can be retrieved via Get.</typeparam>
        public void Add<TSystem>(TSystem system)
            where TSystem : ISystem
        {
            // typeof(TSystem) is the compile-time type, so a system passed as an interface is
            // keyed by that interface.
            systems.Add(typeof(TSystem), system);

			// Tickable systems are detected by their runtime type, regardless of the key they are
			// stored under.
			if (system is ITickableSystem)
			{
				tickableSystems.Add((ITickableSystem)system);
			}
        }

        /// <summary>
        /// Adds a System to the SystemLocator. TConcreteSystem is retrievable via TSystems type. This means that if you
        /// e.g. provide a <see cref="NullRuntimeContextSystem"/> as the implementation for <see cref="RuntimeContextSystem"/>, 
        /// then you can retrieve it via <see cref="Get{T}"/> with <see cref="RuntimeContextSystem"/> as type and while 
        /// ignoring <see cref="NullRuntimeContextSystem"/>.
        /// </summary>
        /// <typeparam name="TSystem">The System type that can be retrieved via Get.</typeparam>
        /// <typeparam name="TConcreteSystem">The System type that will be initialized.</typeparam>
        public void Add<TSystem, TConcreteSystem>()
            where TSystem : ISystem
            where TConcreteSystem : TSystem, new()
        {
            Add<TSystem, TConcreteSystem>(new TConcreteSystem());
        }

        /// <summary>
        /// Adds a System to the SystemLocator. TConcreteSystem is retrievable via TSystems type. This means that if you
        /// e.g. provide a <see cref="NullRuntimeContextSystem"/> as the implementation for <see cref="RuntimeContextSystem"/>, 
        /// then you can retrieve it via <see cref="Get{T}"/> with <see cref="RuntimeContextSystem"/> as type and while 
        /// ignoring <see cref="NullRuntimeContextSystem"/>.
        /// </summary>
        /// <typeparam name="TSystem">The System type that can be retrieved via Get.</typeparam>
        public void Add<TSystem, TConcreteSystem>(TConcreteSystem system)
            where TSystem : ISystem
            where TConcreteSystem : TSystem
        {
            // If this throws on a duplicate key, the system is also left out of the tick list.
            systems.Add(typeof(TSystem), system);

            if (system is ITickableSystem)
            {
                tickableSystems.Add((ITickableSystem)system);
            }
        }

        /// <summary>
        /// Adds multiple systems of a bundle to the system locator.
        /// </summary>
        /// <typeparam name="TBundle">The type of the SystemBundle.</typeparam>
        public void AddBundle<TBundle>()
            where TBundle : SystemBundle, new()
        {
            TBundle systemBundle = new TBundle();

            AddBundle(systemBundle);
        }

        /// <summary>
        /// Adds multiple systems of a bundle to the system locator.
        /// </summary>
        /// <param name="systemBundle">The SystemBundle.</param>
        public void AddBundle(SystemBundle systemBundle)
        {
            foreach (var keyValuePair in systemBundle.Systems)
            {
                // An exception partway through leaves the earlier entries of the bundle added.
                systems.Add(keyValuePair.Key, keyValuePair.Value);

                if (keyValuePair.Value is ITickableSystem)
                {
                    tickableSystems.Add((ITickableSystem)keyValuePair.Value);
                }
            }
        }

        /// <summary>
        /// Retrieve a System.
        /// </summary>
        /// <typeparam name="T">The supertype that was used when adding the System e.g. <see cref="RuntimeContextSystem"/>.</typeparam>
        public T Get<T>()
            where T : ISystem
        {
            ISystem system = null;

            // The match is exact: a system stored under a subtype is not found by asking for its
            // base type.
            if (systems.TryGetValue(typeof(T), out system))
            {
                return (T)system;
            }
            else
            {
                // Fails loudly; use TryGet when a missing system is expected.
                throw new Exception("No System found of Type: " + typeof(T));
            }
        }

        /// <summary>
        /// Retrieve a System, safely.
        /// </summary>
        /// <typeparam name="T">The supertype that was used when adding the System e.g. <see cref="RuntimeContextSystem"/>.</typeparam>
        public bool TryGet<T>(out T system)
            where T : ISystem
        {
            // The out value is default(T) (null for references) when the lookup fails.
            system = default(T);

            ISystem foundSystem = null;
            if (systems.TryGetValue(typeof(T), out foundSystem))
            {
                system = (T)foundSystem;
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
