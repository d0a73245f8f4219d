/*
 * A static, process-wide registry holding at most one service per type. Add and AddOrReplace key
 * each service by its own ServiceType, while Get, Remove and Contains<T> key by the generic type
 * argument. A service is therefore found only when its ServiceType equals the type requested. For
 * example, DateTimeService reports typeof(DateTimeService), so Get<DateTimeService>() finds it.
 * Registrations last until Remove or Clear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FurFight.Framework.Services
{
    public static class Container
    {
        private static readonly Dictionary<Type, IService> services = new Dictionary<Type, IService>();

        public static void Add<T>(T service) where T : IService
        {
            Type serviceType = service.ServiceType;
            // On a duplicate, the error is logged and the new service is dropped, so the first
            // registration stays in place.
            if (services.ContainsKey(serviceType))
            {
                Debug.LogError(string.Format("Container: service {0} already exist. Use AddOrReplace to replace old services.", serviceType));
            }
            else
            {
                services.Add(serviceType, service);
                Debug.Log(string.Format("Container: service {0} added.", serviceType));
            }
        }

        public static void AddOrReplace<T>(T service) where T : IService
        {
            Type serviceType = service.ServiceType;
            if (services.ContainsKey(serviceType))
            {
                // The old entry is removed first so that the Add below does not throw on a
                // duplicate key.
                services.Remove(serviceType);
                Debug.Log(string.Format("Container: service {0} replaced by service type={0}.", serviceType));
            }
            else
            {
                Debug.Log(string.Format("Container: service {0} added.", serviceType));
            }

            services.Add(serviceType, service);
        }

        public static T Get<T>() where T : class, IService
        {
            Type serviceType = typeof(T);

            if (services.ContainsKey(serviceType))
            {
                // The as cast gives null if the stored service is not a T.
                return services[serviceType] as T;
            }

            Debug.LogError(string.Format("Container: service {0} doesn't exist.", serviceType));

            return null;
        }

        /// <summary>
        /// Works like Get&lt;T&gt;() but returns the given fallback instead of null; a missing
        /// service is still logged as an error.
        /// </summary>
        public static T Get<T>(T defaultService) where T : class, IService
        {
            Type serviceType = typeof(T);

            if (services.ContainsKey(serviceType))
            {
                return services[serviceType] as T;
            }

            Debug.LogError(string.Format("Container: service {0} doesn't exist.", serviceType));

            return defaultService;
        }

        /// <summary>
        /// Removing a type that is not registered does nothing and logs nothing.
        /// </summary>
        public static void Remove<T>() where T : IService
        {
            Type serviceType = typeof(T);
            if (services.ContainsKey(serviceType))
            {
                services.Remove(serviceType);
                Debug.Log(string.Format("Container: service {0} removed.", serviceType));
            }
        }

        public static void Clear()
        {
            services.Clear();

            Debug.Log("Container: all services removed.");
        }

        public static bool Contains(Type type)
        {
            return services.ContainsKey(type);
        }

        public static bool Contains<T>() where T : IService
        {
            return services.ContainsKey(typeof(T));
        }
    }
}
