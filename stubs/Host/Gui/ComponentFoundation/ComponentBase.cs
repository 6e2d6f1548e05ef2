// Stand-in for the host application's component foundation, written for this project: the order in
// which the host starts a component, and ports that keep services by type.
using System;
using System.Collections.Generic;

namespace torneTec.SystemDesk.ComponentFoundation
{
    /// <summary>
    /// A port of a component: the services put into it, kept by their type.
    /// </summary>
    public class MultiPort
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public MultiPort(string name, string ownerName, string interfaceName)
        {
            Name = name;
            OwnerName = ownerName;
            InterfaceName = interfaceName;
        }

        public string Name { get; private set; }

        public string OwnerName { get; private set; }

        /// <summary>
        /// The name of the interface or service group the port carries.
        /// </summary>
        public string InterfaceName { get; private set; }

        /// <summary>
        /// Puts a service into the port; a later service of the same type replaces it.
        /// </summary>
        public void AddService(Type serviceType, object service)
        {
            if (service != null && !serviceType.IsInstanceOfType(service))
            {
                throw new ArgumentException(service.GetType().Name + " is no " + serviceType.Name, "service");
            }
            services[serviceType] = service;
        }

        /// <summary>
        /// The service of that type, or null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            object service;
            return services.TryGetValue(serviceType, out service) ? service : null;
        }
    }

    /// <summary>
    /// Base of a host component. The host drives it in this order: <see cref="CreatePartsAndPorts"/>,
    /// puts its services into the required ports (<see cref="GetPort"/>), <see cref="Connect"/>,
    /// <see cref="PrepareToStart"/>, and <see cref="ProjectClosing"/> when the project closes.
    /// </summary>
    public abstract class ComponentBase
    {
        private readonly Dictionary<string, MultiPort> ports = new Dictionary<string, MultiPort>();
        private int stage;

        /// <summary>
        /// The port of that name, or null.
        /// </summary>
        public MultiPort GetPort(string name)
        {
            MultiPort port;
            return ports.TryGetValue(name, out port) ? port : null;
        }

        /// <summary>
        /// First step: creates the parts, then the ports.
        /// </summary>
        public void CreatePartsAndPorts()
        {
            Step(0);
            CreateParts();
            CreateMultiPorts();
        }

        /// <summary>
        /// Second step, after the host has put its services into the required ports: connects the
        /// required ports, then the provided ones.
        /// </summary>
        public void Connect()
        {
            Step(1);
            ConnectRequiredInternal();
            ConnectProvidedInternal();
        }

        /// <summary>
        /// Third step: the component gets ready to be used (the host may repeat it).
        /// </summary>
        public void PrepareToStart()
        {
            if (stage < 2)
            {
                throw new InvalidOperationException("The component's ports are not connected.");
            }
            stage = 3;
            PrepareToStartImpl();
        }

        /// <summary>
        /// Called when the host's project closes.
        /// </summary>
        public void ProjectClosing()
        {
            if (stage < 3)
            {
                throw new InvalidOperationException("The component has not been started.");
            }
            ProjectClosingInternal();
        }

        protected abstract void CreateParts();

        protected abstract void CreateMultiPorts();

        protected abstract void ConnectRequiredInternal();

        protected abstract void ConnectProvidedInternal();

        protected virtual void PrepareToStartImpl()
        {
        }

        protected virtual void ProjectClosingInternal()
        {
        }

        protected MultiPort CreateMultiPort(string name, string ownerName, Type serviceType)
        {
            return CreateMultiPort(name, ownerName, serviceType.Name);
        }

        protected MultiPort CreateMultiPort(string name, string ownerName, string interfaceName)
        {
            if (ports.ContainsKey(name))
            {
                throw new InvalidOperationException("Port " + name + " exists already.");
            }
            var port = new MultiPort(name, ownerName, interfaceName);
            ports.Add(name, port);
            return port;
        }

        /// <summary>
        /// Creates a part that belongs to this component.
        /// </summary>
        protected T CreateIncludedComponentPart<T>() where T : new()
        {
            return new T();
        }

        private void Step(int expected)
        {
            if (stage != expected)
            {
                throw new InvalidOperationException("Component start steps out of order: step " + (expected + 1) + " after " + stage + ".");
            }
            stage++;
        }
    }
}
