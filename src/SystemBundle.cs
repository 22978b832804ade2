/*
 * Collects systems keyed by the type they will be retrieved by, for SystemLocator.AddBundle to
 * copy in. Subclasses fill it in their constructor through the protected Add overloads, or through
 * AddBundle, which merges another bundle's entries.
 */
using System;
using System.Collections.Generic;
using Braravex.Engine;

namespace Braravex
{
    public class SystemBundle
    {
        public SystemBundle()
        {
            systems = new Dictionary<Type, ISystem>();
        }

        public Dictionary<Type, ISystem> Systems
        {
            get
            {
                // Returns a copy, so callers that enumerate or change it cannot alter this
                // bundle's entries.
                return new Dictionary<Type, ISystem>(systems);
            }
        }

        protected void Add<TSystem>()
            where TSystem : ISystem, new()
        {
            Add(new TSystem());
        }

        protected void Add<TSystem>(TSystem system)
            where TSystem : ISystem
        {
            // The key is the type argument, not the runtime type. Dictionary.Add throws on a
            // duplicate key, here and when merging bundles.
            systems.Add(typeof(TSystem), system);
        }

        protected void Add<TSystem, TConcreteSystem>()
            where TSystem : ISystem
            where TConcreteSystem : TSystem, new()
        {
            Add<TSystem, TConcreteSystem>(new TConcreteSystem());
        }

        protected void Add<TSystem, TConcreteSystem>(TConcreteSystem system)
            where TSystem : ISystem
            where TConcreteSystem : TSystem
        {
            // Keyed by the abstract TSystem, so lookups use that type and never the concrete
            // class.
            systems.Add(typeof(TSystem), system);
        }

        protected void AddBundle(SystemBundle systemBundle)
        {
            foreach (var keyValuePair in systemBundle.Systems)
            {
                systems.Add(keyValuePair.Key, keyValuePair.Value);
            }
        }

        private readonly Dictionary<Type, ISystem> systems;
    }
}
