// Stand-in for the host application's ECU configuration base services, written for this project:
// the base classes of the generated module wrappers, their container lists, the module manager and
// the reflection helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using torneTec.SystemDesk.Entities;
using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.Libraries.EcuConfigurationServices.WrapperEntityImportExport;

namespace torneTec.CmnEcuConfigBaseServices
{
    /// <summary>
    /// A container of a module configuration; ToString() gives its path
    /// /&lt;configuration&gt;/&lt;module&gt;/&lt;container&gt;...
    /// </summary>
    public interface IModuleContainer
    {
        string GetName();

        void SetName(string name);
    }

    /// <summary>
    /// A module configuration wrapper; ModuleChanged follows every change.
    /// </summary>
    public interface IModule
    {
        event EventHandler ModuleChanged;
    }

    /// <summary>
    /// The containers of one definition below a container.
    /// </summary>
    public interface IContainers<T> : IEnumerable<T>
    {
        /// <summary>
        /// Adds a container with a unique valid name made from the definition name.
        /// </summary>
        T AddNew();

        /// <summary>
        /// Adds a container with the given name, made unique among its siblings.
        /// </summary>
        T AddNew(string name);

        void Remove(T item);
    }

    /// <summary>
    /// Base of the generated container classes: the generated properties keep their values here.
    /// </summary>
    public abstract class ContainerBase : IModuleContainer
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        protected ContainerBase()
        {
        }

        /// <summary>
        /// The module wrapper this container belongs to.
        /// </summary>
        public Module Root { get; internal set; }

        internal ContainerBase Parent { get; set; }

        internal ContainerDefinition Definition { get; set; }

        internal string ShortName { get; set; }

        public string GetName()
        {
            return ShortName;
        }

        /// <summary>
        /// Renames the container; references to it in the modules of the same module manager
        /// follow.
        /// </summary>
        public void SetName(string name)
        {
            if (name == ShortName)
            {
                return;
            }

            string oldPath = ToString();
            ShortName = name;
            Root.OnChanged();
            ModuleManager manager = Root.GetModuleManager();
            foreach (Module module in manager == null ? new List<Module> { Root } : manager.Modules)
            {
                module.RewriteReferences(oldPath, ToString());
            }
        }

        public override string ToString()
        {
            return Parent.ToString() + "/" + ShortName;
        }

        /// <summary>
        /// Read by the generated property getters.
        /// </summary>
        protected internal object GetValue(string name)
        {
            object value;
            return Values.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>
        /// Called by the generated property setters; a real change raises ModuleChanged.
        /// </summary>
        protected internal void SetValue(string name, object value)
        {
            if (!Equals(GetValue(name), value))
            {
                Values[name] = value;
                Root.OnChanged();
            }
        }

        /// <summary>
        /// This container and all below it.
        /// </summary>
        internal IEnumerable<ContainerBase> Descendants()
        {
            yield return this;
            foreach (object value in Values.Values.ToList())
            {
                IEnumerable<ContainerBase> children = value is ContainerList ? ((ContainerList)value).Items
                    : value is ContainerBase ? new[] { (ContainerBase)value } : Enumerable.Empty<ContainerBase>();
                foreach (ContainerBase descendant in children.SelectMany(c => c.Descendants()))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// Fills the defined parameters with their defaults and creates the sub-container lists
        /// and the single sub-containers.
        /// </summary>
        internal void Initialize(ContainerDefinition definition)
        {
            Definition = definition;
            Values.Clear();
            foreach (ParameterDefinition parameter in definition.Parameters)
            {
                Values[parameter.Name] = parameter.DefaultValue();
            }

            foreach (ContainerDefinition child in definition.Containers)
            {
                Values[child.Name] = child.Multiple ? (object)ContainerList.Create(child, this) : Create(child, this, child.Name);
            }
        }

        /// <summary>
        /// Creates an initialized container of the definition's generated class.
        /// </summary>
        internal static ContainerBase Create(ContainerDefinition definition, ContainerBase parent, string name)
        {
            var container = (ContainerBase)Activator.CreateInstance(definition.RuntimeType);
            container.Parent = parent;
            container.Root = parent.Root;
            container.ShortName = name;
            container.Initialize(definition);
            return container;
        }
    }

    /// <summary>
    /// Non-generic view of a container list.
    /// </summary>
    public abstract class ContainerList
    {
        internal ContainerBase Owner { get; set; }

        internal ContainerDefinition Definition { get; set; }

        internal abstract IEnumerable<ContainerBase> Items { get; }

        internal abstract void Add(ContainerBase container);

        internal static ContainerList Create(ContainerDefinition definition, ContainerBase owner)
        {
            var list = (ContainerList)Activator.CreateInstance(typeof(Containers<>).MakeGenericType(definition.ElementType), true);
            list.Owner = owner;
            list.Definition = definition;
            return list;
        }
    }

    /// <summary>
    /// The containers of one definition below a container.
    /// </summary>
    public class Containers<T> : ContainerList, IContainers<T>
    {
        private readonly List<T> items = new List<T>();

        internal Containers()
        {
        }

        internal override IEnumerable<ContainerBase> Items
        {
            get { return items.Cast<ContainerBase>(); }
        }

        public T AddNew()
        {
            return AddNew(null);
        }

        public T AddNew(string name)
        {
            string baseName = string.IsNullOrEmpty(name) ? Definition.Name : name;
            string unique = baseName;
            for (int i = 1; items.Any(c => ((ContainerBase)(object)c).ShortName == unique); i++)
            {
                unique = baseName + "_" + i.ToString(CultureInfo.InvariantCulture);
            }

            ContainerBase container = ContainerBase.Create(Definition, Owner, unique);
            Add(container);
            Owner.Root.OnChanged();
            return (T)(object)container;
        }

        public void Remove(T item)
        {
            if (items.Remove(item))
            {
                Owner.Root.OnChanged();
            }
        }

        internal override void Add(ContainerBase container)
        {
            items.Add((T)(object)container);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Resolves references of module configurations and keeps the module wrappers that share it.
    /// </summary>
    public class ModuleManager
    {
        public ModuleManager()
        {
            Modules = new List<Module>();
        }

        internal List<Module> Modules { get; private set; }

        /// <summary>
        /// The entity with the qualified name, in the project of this manager's modules (else in
        /// the current project); null when there is none.
        /// </summary>
        public object GetRefTargetObject(string qualifiedName)
        {
            Project project = Modules.Where(m => m.Configuration != null).Select(m => m.Configuration.OwningProject)
                .FirstOrDefault(p => p != null) ?? Project.Current;
            return project == null ? null : project.Resolve(qualifiedName);
        }
    }

    /// <summary>
    /// Reference rewriting on renames.
    /// </summary>
    internal static class References
    {
        /// <summary>
        /// The value with oldPath replaced by newPath when it is oldPath or lies below it; else null.
        /// </summary>
        internal static string Rewrite(string value, string oldPath, string newPath)
        {
            if (value == oldPath)
            {
                return newPath;
            }

            return value != null && value.StartsWith(oldPath + "/", StringComparison.Ordinal) ? newPath + value.Substring(oldPath.Length) : null;
        }
    }

    /// <summary>
    /// Reflection helpers for the generated wrappers.
    /// </summary>
    public static class Reflector
    {
        public static object GetProperty(this object target, string name)
        {
            return Property(target, name).GetValue(target, null);
        }

        public static T GetProperty<T>(this object target, string name)
        {
            return (T)GetProperty(target, name);
        }

        /// <summary>
        /// Sets the property, converting numbers and enum names to its type.
        /// </summary>
        public static void SetProperty(this object target, string name, object value)
        {
            PropertyInfo property = Property(target, name);
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (value != null && !type.IsInstanceOfType(value))
            {
                value = type.IsEnum ? Enum.Parse(type, value.ToString()) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }

            property.SetValue(target, value, null);
        }

        /// <summary>
        /// Calls the public instance method whose parameters take the arguments.
        /// </summary>
        public static object CallMethod(this object target, string name, params object[] arguments)
        {
            arguments = arguments ?? new object[0];
            MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == name
                && m.GetParameters().Length == arguments.Length
                && m.GetParameters().Zip(arguments, (p, a) => a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a)).All(ok => ok));
            if (method == null)
            {
                throw new MissingMethodException(target.GetType().FullName, name);
            }

            return method.Invoke(target, arguments);
        }

        private static PropertyInfo Property(object target, string name)
        {
            PropertyInfo property = target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(p => p.Name == name);
            if (property == null)
            {
                throw new MissingMemberException(target.GetType().FullName, name);
            }

            return property;
        }
    }
}

namespace torneTec
{
    using torneTec.CmnEcuConfigBaseServices;

    /// <summary>
    /// Base of the generated module classes. It sits in the namespace torneTec, which encloses the
    /// host's and the editor's namespaces, so that the editor's unqualified "Module" next to
    /// "using System.Reflection" finds it before System.Reflection.Module.
    /// </summary>
    public abstract class Module : ContainerBase, IModule
    {
        private static readonly List<WeakReference> live = new List<WeakReference>();
        private ModuleManager manager;

        protected Module()
        {
            Root = this;
            ImportExportResult = new ImportExportResult();
            lock (live)
            {
                live.RemoveAll(w => !w.IsAlive);
                live.Add(new WeakReference(this));
            }
        }

        public event EventHandler ModuleChanged;

        /// <summary>
        /// Messages of the last import or export.
        /// </summary>
        public ImportExportResult ImportExportResult { get; internal set; }

        /// <summary>
        /// The module configuration last imported into this wrapper.
        /// </summary>
        internal ModuleConfiguration Configuration { get; set; }

        internal string DefinitionReference { get; set; }

        internal bool Suspended { get; set; }

        /// <summary>
        /// The module wrappers that are still in use.
        /// </summary>
        internal static IEnumerable<Module> Live
        {
            get
            {
                lock (live)
                {
                    return live.Select(w => w.Target as Module).Where(m => m != null).ToList();
                }
            }
        }

        public ModuleManager GetModuleManager()
        {
            return manager;
        }

        internal void SetModuleManager(ModuleManager moduleManager)
        {
            manager = moduleManager;
            if (manager != null)
            {
                manager.Modules.Add(this);
            }
        }

        internal void OnChanged()
        {
            EventHandler handler = ModuleChanged;
            if (!Suspended && handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Replaces references to oldPath (or below it) by newPath in every string parameter.
        /// </summary>
        internal void RewriteReferences(string oldPath, string newPath)
        {
            foreach (ContainerBase container in Descendants())
            {
                foreach (var pair in container.Values.Where(p => p.Value is string).ToList())
                {
                    string value = References.Rewrite((string)pair.Value, oldPath, newPath);
                    if (value != null)
                    {
                        container.SetValue(pair.Key, value);
                    }
                }
            }
        }

        public override string ToString()
        {
            string configuration = Configuration != null && Configuration.Owner != null ? Configuration.Owner.Name : string.Empty;
            return "/" + configuration + "/" + (Configuration != null ? Configuration.Name : ShortName);
        }
    }
}
