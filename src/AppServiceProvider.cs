/*
 * Type-keyed service container handed to the XNA ContentManager. AddService checks that the object
 * is assignable to the key type before storing it, GetService looks it up by exact type, and
 * RemoveService drops it.
 */
using System;
using System.Collections.Generic;

namespace QuakeDetector {
    public class AppServiceProvider : IServiceProvider {
        public void AddService(Type serviceType, object service) {
            if (serviceType == null) {
                throw new ArgumentNullException("serviceType");
            }
            if (service == null) {
                throw new ArgumentNullException("service");
            }

            if (!serviceType.IsAssignableFrom(service.GetType())) {
                throw new ArgumentException("service does not match the specified serviceType");
            }

            // Dictionary.Add throws ArgumentException if the type is already registered, so
            // replacing a service needs RemoveService first.
            services.Add(serviceType, service);
        }


        public object GetService(Type serviceType) {
            if (serviceType == null) {
                throw new ArgumentNullException("serviceType");
            }

            // The indexer throws KeyNotFoundException for an unregistered type instead of
            // returning null.
            return services[serviceType];
        }


        public void RemoveService(Type serviceType) {
            if (serviceType == null) {
                throw new ArgumentNullException("serviceType");
            }

            // Removing a type that was never registered does nothing.
            services.Remove(serviceType);
        }

        // Dictionary of service objects
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
    }
}
