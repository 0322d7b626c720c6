using System;
using System.Collections.Generic;
using Lorvivo.XmlDataEntry.ExtensionMethods;

namespace Lorvivo.XmlDataEntry.Framework.Services
{
    /// <summary>
    /// The program's service registry. A service registered by type is created on its first
    /// request and the same instance is given from then on; an unregistered service is null.
    /// </summary>
    public class TypeManager
    {
        private static readonly TypeManager _instance = new TypeManager();
        private readonly Dictionary<Type, Type> _implementations = new Dictionary<Type, Type>();
        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();
        private readonly object _lock = new object();

        public static TypeManager Instance
        {
            get { return _instance; }
        }

        public void RegisterProvider(Type service, Type implementation)
        {
            lock (_lock)
            {
                _instances.Remove(service);
                _implementations[service] = implementation;
            }
        }

        public void RegisterProvider(Type service, object instance)
        {
            lock (_lock)
            {
                _implementations.Remove(service);
                _instances[service] = instance;
            }
        }

        public object GetService(Type service)
        {
            lock (_lock)
            {
                object instance;
                if (!_instances.TryGetValue(service, out instance))
                {
                    Type implementation;
                    if (_implementations.TryGetValue(service, out implementation))
                    {
                        instance = Activator.CreateInstance(implementation);
                        _instances[service] = instance;
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Calls through only when the service is registered.
        /// </summary>
        public void SafeInvoke<TService>(Action<TService> action) where TService : class
        {
            ((TService)GetService(typeof(TService))).SafeInvoke(action);
        }

        /// <summary>
        /// Calls through only when the service is registered; otherwise gives the default result.
        /// </summary>
        public TResult SafeInvoke<TService, TResult>(Func<TService, TResult> function) where TService : class
        {
            var service = (TService)GetService(typeof(TService));
            return service != null ? function(service) : default(TResult);
        }
    }
}
