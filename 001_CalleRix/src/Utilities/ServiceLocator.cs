/*
 * Keeps one service per type so shared code can reach platform implementations. Registering a type
 * again replaces the earlier service, and asking for an unregistered type returns default, which
 * is null for interfaces.
 */
using System;
using System.Collections.Generic;

namespace CalleRix.Utilities
{
    public class ServiceLocator
    {
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public static ServiceLocator Instance { get; } = new ServiceLocator();

        public void Register<T>(T service)
        {
            services[typeof(T)] = service;
        }

        public T Get<T>()
        {
            return services.TryGetValue(typeof(T), out var service) ? (T)service : default(T);
        }
    }
}
