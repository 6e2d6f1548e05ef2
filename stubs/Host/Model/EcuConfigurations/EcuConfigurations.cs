// Stand-in for the host application's ECU configurations and module configurations, written for this
// project: module configurations keep their containers as stored data, filled into generated
// wrappers by Import and written back from them by Export.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.CmnEcuConfigBaseServices.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.SoftwareSystems;
using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
using torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;
using torneTec.SystemDesk.Libraries.EcuConfigurationServices.WrapperEntityImportExport;

namespace torneTec.SystemDesk.Entities.EcuConfigurations
{
    /// <summary>
    /// An ECU configuration: the components it hosts and its module configurations. Owner is its
    /// ECU instance, or null when it is placed on no ECU.
    /// </summary>
    public class EcuConfiguration : EntityBase
    {
        public EcuConfiguration()
        {
            Modules = new List<ModuleConfiguration>();
            Components = new List<AtomicSoftwareComponentValue>();
        }

        /// <summary>
        /// The system of the configuration.
        /// </summary>
        public SystemValue OwnerSystemValue { get; internal set; }

        public IList<ModuleConfiguration> Modules { get; private set; }

        /// <summary>
        /// The software components (and basic-software module components) it hosts.
        /// </summary>
        public IList<AtomicSoftwareComponentValue> Components { get; private set; }

        internal override EntityBase PathParent
        {
            get { return Owner ?? OwnerSystemValue; }
        }

        internal override IEnumerable<EntityBase> Children
        {
            get { return Modules.Cast<EntityBase>(); }
        }

        /// <summary>
        /// The runnables of all hosted components.
        /// </summary>
        public List<RunnableValue> GetAllRunnables()
        {
            return Components.Where(c => !c.IsDeleted).SelectMany(c => c.InternalBehaviours).SelectMany(b => b.Runnables).Distinct().ToList();
        }

        internal override void OnRenamed(Project project, string oldName)
        {
            project.RewriteReferences("/" + oldName, "/" + Name);
        }
    }

    /// <summary>
    /// A module configuration: its definition and its stored containers.
    /// </summary>
    public class ModuleConfiguration : EntityBase
    {
        public ModuleConfiguration()
        {
            Containers = new List<StoredContainer>();
        }

        /// <summary>
        /// The definition path, e.g. /torneTec/Rte.
        /// </summary>
        public string DefinitionReference { get; set; }

        /// <summary>
        /// The full path of the module definition file.
        /// </summary>
        public string DefinitionFilename { get; set; }

        /// <summary>
        /// The top-level containers as stored.
        /// </summary>
        public List<StoredContainer> Containers { get; private set; }

        public DateTime LastModifiedUtcTime { get; private set; }

        /// <summary>
        /// Fills the wrapper from the stored containers (emptied first when replaceContent);
        /// NoEntity when nothing is stored. Problems go into the wrapper's ImportExportResult.
        /// </summary>
        public EnumImportExportResult Import(object wrapper, bool replaceContent)
        {
            var module = wrapper as Module;
            if (module == null || module.DefinitionReference != DefinitionReference)
            {
                return EnumImportExportResult.Failed;
            }

            module.Configuration = this;
            module.ImportExportResult = new ImportExportResult();
            if (Containers.Count == 0)
            {
                return EnumImportExportResult.NoEntity;
            }

            module.Suspended = true;
            try
            {
                if (replaceContent)
                {
                    module.Initialize(module.Definition);
                }

                Fill(module, new Dictionary<string, string>(), Containers, module.ImportExportResult.Messages);
            }
            finally
            {
                module.Suspended = false;
            }

            return module.ImportExportResult.Messages.Count == 0 ? EnumImportExportResult.Success : EnumImportExportResult.SuccessWithMessages;
        }

        /// <summary>
        /// Writes the wrapper back into the stored containers and raises
        /// PropertyChanged("LastModifiedUtcTime").
        /// </summary>
        public EnumImportExportResult Export(object wrapper)
        {
            var module = wrapper as Module;
            if (module == null || module.DefinitionReference != DefinitionReference)
            {
                return EnumImportExportResult.Failed;
            }

            module.Configuration = this;
            module.ImportExportResult = new ImportExportResult();
            Containers.Clear();
            Containers.AddRange(Store(module).Containers);
            LastModifiedUtcTime = DateTime.UtcNow;
            OnPropertyChanged("LastModifiedUtcTime");
            return EnumImportExportResult.Success;
        }

        internal override void OnRenamed(Project project, string oldName)
        {
            string configuration = Owner == null ? string.Empty : Owner.Name;
            project.RewriteReferences("/" + configuration + "/" + oldName, "/" + configuration + "/" + Name);
        }

        private static void Fill(ContainerBase target, Dictionary<string, string> values, IEnumerable<StoredContainer> children, List<IMessage> messages)
        {
            foreach (KeyValuePair<string, string> pair in values)
            {
                ParameterDefinition parameter = target.Definition.Parameters.FirstOrDefault(p => p.Name == pair.Key && !p.Missing);
                try
                {
                    if (parameter == null)
                    {
                        throw new FormatException("the definition has no such parameter");
                    }

                    target.Values[parameter.Name] = parameter.Parse(pair.Value);
                }
                catch (Exception exception)
                {
                    messages.Add(new ConfigurationMessage(Severity.Warning, string.Format("{0}/{1} = '{2}' skipped: {3}", target, pair.Key, pair.Value, exception.Message)));
                }
            }

            foreach (StoredContainer child in children)
            {
                ContainerDefinition definition = target.Definition.Containers.FirstOrDefault(c => c.Name == child.Definition && !c.Missing);
                if (definition == null)
                {
                    messages.Add(new ConfigurationMessage(Severity.Warning, string.Format("{0}/{1} skipped: the definition has no container {2}", target, child.ShortName, child.Definition)));
                    continue;
                }

                ContainerBase container;
                if (definition.Multiple)
                {
                    container = ContainerBase.Create(definition, target, child.ShortName);
                    ((ContainerList)target.Values[definition.Name]).Add(container);
                }
                else
                {
                    container = (ContainerBase)target.Values[definition.Name];
                    container.ShortName = child.ShortName;
                }

                Fill(container, child.Values, child.Containers, messages);
            }
        }

        private static StoredContainer Store(ContainerBase container)
        {
            var stored = new StoredContainer(container.Definition.Name, container.ShortName);
            foreach (ParameterDefinition parameter in container.Definition.Parameters.Where(p => !p.Missing))
            {
                string text = ParameterDefinition.Format(container.Values[parameter.Name]);
                if (text != null)
                {
                    stored.Values[parameter.Name] = text;
                }
            }

            foreach (ContainerDefinition definition in container.Definition.Containers.Where(c => !c.Missing))
            {
                object value = container.Values[definition.Name];
                IEnumerable<ContainerBase> children = definition.Multiple ? ((ContainerList)value).Items : new[] { (ContainerBase)value };
                stored.Containers.AddRange(children.Select(Store));
            }

            return stored;
        }
    }

    /// <summary>
    /// A container as the project stores it: definition name, short name, parameter values (as
    /// text) and sub-containers.
    /// </summary>
    public class StoredContainer
    {
        public StoredContainer(string definition, string shortName)
        {
            Definition = definition;
            ShortName = shortName;
            Values = new Dictionary<string, string>();
            Containers = new List<StoredContainer>();
        }

        public string Definition { get; private set; }

        public string ShortName { get; private set; }

        public Dictionary<string, string> Values { get; private set; }

        public List<StoredContainer> Containers { get; private set; }

        /// <summary>
        /// Reads &lt;Container def="..." name="..." Param="value" ...&gt; with its sub-containers.
        /// </summary>
        internal static StoredContainer Parse(XElement element)
        {
            var stored = new StoredContainer((string)element.Attribute("def"), (string)element.Attribute("name"));
            foreach (XAttribute attribute in element.Attributes().Where(a => a.Name != "def" && a.Name != "name"))
            {
                stored.Values[attribute.Name.LocalName] = attribute.Value;
            }

            stored.Containers.AddRange(element.Elements("Container").Select(Parse));
            return stored;
        }

        /// <summary>
        /// Replaces references to oldPath (or below it) by newPath here and below.
        /// </summary>
        internal void RewriteReferences(string oldPath, string newPath)
        {
            foreach (KeyValuePair<string, string> pair in Values.ToList())
            {
                Values[pair.Key] = References.Rewrite(pair.Value, oldPath, newPath) ?? pair.Value;
            }

            Containers.ForEach(c => c.RewriteReferences(oldPath, newPath));
        }
    }
}

namespace torneTec.SystemDesk.Libraries.EcuConfigurationServices.WrapperEntityImportExport
{
    /// <summary>
    /// The outcome of an import or export; NoEntity when there was nothing stored to import.
    /// </summary>
    public enum EnumImportExportResult
    {
        Success,
        SuccessWithMessages,
        Failed,
        NoEntity
    }

    /// <summary>
    /// The messages of the last import or export of a module wrapper.
    /// </summary>
    public class ImportExportResult
    {
        public ImportExportResult()
        {
            Messages = new List<IMessage>();
        }

        public List<IMessage> Messages { get; private set; }
    }
}
