// Stand-in for the host's service locator (PrilaDex.DocumentsSystem.Services.Facades): the instances
// the host registered by type, which the JPK actions ask for the cloud client's logger and configuration.
using System;
using System.Collections.Generic;

namespace PrilaDex.DocumentsSystem.Services.Facades
{
    public static partial class FServiceLocator
    {
        static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static void Register<T>(T instance) => instances[typeof(T)] = instance;

        /// <summary>The registered instance, or the default (null) when none is registered.</summary>
        public static T GetInstance<T>() => instances.TryGetValue(typeof(T), out var o) ? (T)o : default(T);
    }
}
