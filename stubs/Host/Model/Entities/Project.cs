// Stand-in for the host application's project, written for this project: it loads the entities
// and module configurations from an XML project file (format: example/SampleProject.xml).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.Entities.SoftwareSystems;
using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
using torneTec.SystemDesk.Entities.SoftwareSystems.ModeManagement;
using torneTec.SystemDesk.Entities.SoftwareSystems.PortInterface;
using torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;
using torneTec.SystemDesk.Entities.Topology;

namespace torneTec.SystemDesk.Entities
{
    /// <summary>
    /// A project: packages of components and systems with their topologies and configurations.
    /// </summary>
    public class Project
    {
        private string directory;

        private Project()
        {
            Packages = new List<PackageValue>();
            Systems = new List<SystemValue>();
        }

        /// <summary>
        /// The project loaded last.
        /// </summary>
        public static Project Current { get; private set; }

        public IList<PackageValue> Packages { get; private set; }

        public IList<SystemValue> Systems { get; private set; }

        internal IEnumerable<EcuConfiguration> AllEcuConfigurations
        {
            get
            {
                return Systems.SelectMany(s => s.Topologies.SelectMany(t => t.Ecus).SelectMany(e => e.EcuConfigurations).Concat(s.EcuConfigurations));
            }
        }

        /// <summary>
        /// Loads a project file and makes it the current project.
        /// </summary>
        public static Project Load(string path)
        {
            XElement root = XDocument.Load(path, LoadOptions.SetLineInfo).Root;
            var project = new Project { directory = Path.GetDirectoryName(Path.GetFullPath(path)) };
            foreach (XElement element in root.Elements("Package"))
            {
                PackageValue package = project.Add(project.Packages, new PackageValue(), element, null);
                foreach (XElement component in element.Elements("Component"))
                {
                    project.LoadComponent(project.Add(package.Components, new AtomicSoftwareComponentValue(), component, package), component);
                }
            }

            foreach (XElement element in root.Elements("System"))
            {
                SystemValue system = project.Add(project.Systems, new SystemValue(), element, null);
                foreach (XElement topologyElement in element.Elements("Topology"))
                {
                    TopologyValue topology = project.Add(system.Topologies, new TopologyValue(), topologyElement, system);
                    foreach (XElement ecuElement in topologyElement.Elements("Ecu"))
                    {
                        EcuInstanceValue ecu = project.Add(topology.Ecus, new EcuInstanceValue(), ecuElement, topology);
                        ecuElement.Elements("EcuConfiguration").ToList().ForEach(c => project.LoadConfiguration(ecu.EcuConfigurations, c, ecu, system));
                    }
                }

                element.Elements("EcuConfiguration").ToList().ForEach(c => project.LoadConfiguration(system.EcuConfigurations, c, null, system));
            }

            Current = project;
            return project;
        }

        /// <summary>
        /// The entity with the qualified name, or null.
        /// </summary>
        public EntityBase Resolve(string qualifiedName)
        {
            if (string.IsNullOrEmpty(qualifiedName) || qualifiedName[0] != '/')
            {
                return null;
            }

            string[] names = qualifiedName.Substring(1).Split('/');
            EntityBase entity = Packages.Cast<EntityBase>().Concat(Systems).FirstOrDefault(e => e.Name == names[0]);
            foreach (string name in names.Skip(1))
            {
                entity = entity == null ? null : entity.Children.FirstOrDefault(e => e.Name == name);
            }

            return entity;
        }

        /// <summary>
        /// Replaces references to oldPath (or below it) by newPath in the stored module
        /// configurations and in the module wrappers in use.
        /// </summary>
        internal void RewriteReferences(string oldPath, string newPath)
        {
            foreach (StoredContainer container in AllEcuConfigurations.SelectMany(c => c.Modules).SelectMany(m => m.Containers))
            {
                container.RewriteReferences(oldPath, newPath);
            }

            foreach (Module module in Module.Live.Where(m => m.Configuration != null && m.Configuration.OwningProject == this))
            {
                module.RewriteReferences(oldPath, newPath);
            }
        }

        private void LoadComponent(AtomicSoftwareComponentValue component, XElement element)
        {
            foreach (XElement behaviourElement in element.Elements("InternalBehaviour"))
            {
                InternalBehaviourValue behaviour = Add(component.InternalBehaviours, new InternalBehaviourValue(), behaviourElement, component);
                foreach (XElement runnable in behaviourElement.Elements("Runnable"))
                {
                    Add(behaviour.Runnables, new RunnableValue { Category = (string)runnable.Attribute("category") ?? string.Empty }, runnable, behaviour);
                }

                foreach (XElement eventElement in behaviourElement.Elements().Where(e => e.Name != "Runnable"))
                {
                    RteEventValue rteEvent = eventElement.Name.LocalName == "TimingEvent"
                        ? new TimingEventValue { CycleTime = double.Parse(Required(eventElement, "cycle"), CultureInfo.InvariantCulture) }
                        : eventElement.Name.LocalName == "DataReceivedEvent" ? new DataReceivedEventValue()
                        : eventElement.Name.LocalName == "ModeSwitchEvent" ? (RteEventValue)new ModeSwitchEventValue()
                        : throw Error(eventElement, "unknown element " + eventElement.Name);
                    Add(behaviour.Events, rteEvent, eventElement, behaviour);
                    string runnableName = Required(eventElement, "runnable");
                    rteEvent.RunnableValue = behaviour.Runnables.FirstOrDefault(r => r.Name == runnableName) ?? throw Error(eventElement, "no runnable " + runnableName);
                    rteEvent.RunnableValue.TriggerEvents.Add(rteEvent);
                }
            }
        }

        private void LoadConfiguration(IList<EcuConfiguration> list, XElement element, EcuInstanceValue ecu, SystemValue system)
        {
            EcuConfiguration configuration = Add(list, new EcuConfiguration { OwnerSystemValue = system }, element, ecu);
            foreach (XElement reference in element.Elements("ComponentRef"))
            {
                configuration.Components.Add(Resolve(Required(reference, "path")) as AtomicSoftwareComponentValue ?? throw Error(reference, "no component there"));
            }

            foreach (XElement moduleElement in element.Elements("Module"))
            {
                string file = Required(moduleElement, "file");
                string local = Path.Combine(directory, file);
                var module = new ModuleConfiguration
                {
                    DefinitionReference = Required(moduleElement, "definition"),
                    DefinitionFilename = File.Exists(local) ? local : Path.Combine(Path.GetDirectoryName(typeof(Project).Assembly.Location), "Definitions", file)
                };
                Add(configuration.Modules, module, moduleElement, configuration).Containers.AddRange(moduleElement.Elements("Container").Select(StoredContainer.Parse));
            }
        }

        private T Add<T>(IList<T> list, T entity, XElement element, EntityBase owner) where T : EntityBase
        {
            entity.Name = Required(element, "name");
            entity.Owner = owner;
            entity.Project = this;
            entity.OwnerList = (IList)list;
            list.Add(entity);
            return entity;
        }

        private static string Required(XElement element, string attribute)
        {
            return (string)element.Attribute(attribute) ?? throw Error(element, "attribute " + attribute + " missing");
        }

        private static Exception Error(XElement element, string text)
        {
            return new InvalidDataException(string.Format("Project file line {0}: {1}", ((IXmlLineInfo)element).LineNumber, text));
        }
    }
}
