// Stand-in for the host application's component foundation, written for this project: the order in
// which the host starts a component, and ports that keep services by type.
using System;
using System.Collections.Generic;

namespace torneTec.SystemDesk.ComponentFoundation
{
    /// <summary>
    /// A named port of a component: the services put into it, kept by their type.
    /// </summary>
    public class MultiPort
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public MultiPort(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Puts a service into the port; a later service of the same type replaces it.
        /// </summary>
        public void AddService(Type serviceType, object service)
        {
            services[serviceType] = service;
        }

        /// <summary>
        /// The service of the type, or null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            object service;
            return services.TryGetValue(serviceType, out service) ? service : null;
        }
    }

    /// <summary>
    /// Base of the host's components. The host calls CreatePartsAndPorts, puts its services into
    /// the required ports, then calls Connect and PrepareToStart, and ProjectClosing when the
    /// project closes.
    /// </summary>
    public abstract class ComponentBase
    {
        public void CreatePartsAndPorts()
        {
            CreateParts();
            CreateMultiPorts();
        }

        /// <summary>
        /// Connects the required ports, then the provided ones.
        /// </summary>
        public void Connect()
        {
            ConnectRequiredInternal();
            ConnectProvidedInternal();
        }

        public void PrepareToStart()
        {
            PrepareToStartImpl();
        }

        public void ProjectClosing()
        {
            ProjectClosingInternal();
        }

        protected abstract void CreateParts();

        protected abstract void CreateMultiPorts();

        protected abstract void ConnectRequiredInternal();

        protected abstract void ConnectProvidedInternal();

        protected abstract void PrepareToStartImpl();

        /// <summary>
        /// What the component does when the project closes; the base has nothing to release.
        /// </summary>
        protected virtual void ProjectClosingInternal()
        {
        }

        protected MultiPort CreateMultiPort(string name, string ownerName, Type serviceType)
        {
            return new MultiPort(name);
        }

        protected MultiPort CreateMultiPort(string name, string ownerName, string interfaceName)
        {
            return new MultiPort(name);
        }

        protected T CreateIncludedComponentPart<T>() where T : new()
        {
            return new T();
        }
    }
}
