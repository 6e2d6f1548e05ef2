// Stand-in for the host application's entity model, written for this project: the entities that the
// editor and the host's main window use, with names, owners, qualified names, renames and deletion.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Entities.SoftwareSystems;

namespace torneTec.SystemDesk.Entities
{
    /// <summary>
    /// Base of all entities: a named element owned by another one.
    /// </summary>
    public class EntityBase : INotifyPropertyChanged
    {
        private string name = string.Empty;

        /// <summary>
        /// The short name; a change raises PropertyChanged("Name") and moves the references to
        /// the entity (and to what lies below it) that module configurations keep.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                if (name == value)
                {
                    return;
                }

                string oldPath = QualifiedName.FullPath;
                string oldName = name;
                name = value;
                Project project = OwningProject;
                if (project != null && oldName.Length > 0)
                {
                    project.RewriteReferences(oldPath, QualifiedName.FullPath);
                    OnRenamed(project, oldName);
                }

                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// The owning entity (null for packages, systems and configurations on no ECU).
        /// </summary>
        public EntityBase Owner { get; internal set; }

        /// <summary>
        /// True once the entity has been deleted.
        /// </summary>
        public bool IsDeleted { get; private set; }

        /// <summary>
        /// The path of names from the package or system down, e.g. /Pkg/Swc/Ib/Run1.
        /// </summary>
        public QualifiedName QualifiedName
        {
            get
            {
                EntityBase parent = PathParent;
                return new QualifiedName((parent == null ? string.Empty : parent.QualifiedName.FullPath) + "/" + Name);
            }
        }

        public event EventHandler NotifyDeleted;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The list of the owner (or of the project) that holds this entity.
        /// </summary>
        internal IList OwnerList { get; set; }

        /// <summary>
        /// The project of the top-level entity.
        /// </summary>
        internal Project Project { get; set; }

        internal Project OwningProject
        {
            get { return PathParent == null ? Project : PathParent.OwningProject; }
        }

        /// <summary>
        /// The entity whose qualified name prefixes this one.
        /// </summary>
        internal virtual EntityBase PathParent
        {
            get { return Owner; }
        }

        /// <summary>
        /// The entities owned by this one.
        /// </summary>
        internal virtual IEnumerable<EntityBase> Children
        {
            get { return Enumerable.Empty<EntityBase>(); }
        }

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Deletes the owned children first, raises NotifyDeleted, then marks the entity deleted
        /// and removes it from its owner's list.
        /// </summary>
        public void Delete()
        {
            if (IsDeleted)
            {
                return;
            }

            foreach (EntityBase child in Children.ToList())
            {
                child.Delete();
            }

            EventHandler handler = NotifyDeleted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }

            IsDeleted = true;
            if (OwnerList != null)
            {
                OwnerList.Remove(this);
            }

            OnDeleted();
        }

        /// <summary>
        /// Called after a rename with the previous short name.
        /// </summary>
        internal virtual void OnRenamed(Project project, string oldName)
        {
        }

        /// <summary>
        /// Called at the end of Delete.
        /// </summary>
        internal virtual void OnDeleted()
        {
        }

        /// <summary>
        /// Tells the ECU configurations hosting the component above this entity that their
        /// runnable mapping may be affected.
        /// </summary>
        internal void NotifyMappingAffectors()
        {
            Project project = OwningProject;
            EntityBase component = this;
            while (component != null && !(component is SoftwareSystems.SoftwareComponent.AtomicSoftwareComponentValue))
            {
                component = component.Owner;
            }

            if (project != null && component != null)
            {
                foreach (EcuConfiguration configuration in project.AllEcuConfigurations.Where(c => c.Components.Contains(component)))
                {
                    configuration.OnPropertyChanged("RunnableMappingAffectorChange");
                }
            }
        }

        /// <summary>
        /// The qualified name.
        /// </summary>
        public override string ToString()
        {
            return QualifiedName.FullPath;
        }
    }
}

namespace torneTec.SystemDesk.Entities.EntityFoundation.Core
{
    /// <summary>
    /// The path of an entity, e.g. /Pkg/Swc/Ib/Run1.
    /// </summary>
    public class QualifiedName
    {
        public QualifiedName(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; private set; }

        public static implicit operator string(QualifiedName name)
        {
            return name == null ? null : name.FullPath;
        }

        public override bool Equals(object obj)
        {
            var other = obj as QualifiedName;
            return other != null && other.FullPath == FullPath;
        }

        public override int GetHashCode()
        {
            return FullPath.GetHashCode();
        }

        public override string ToString()
        {
            return FullPath;
        }
    }

    /// <summary>
    /// A reference to an entity.
    /// </summary>
    public class ObjectReference
    {
        public ObjectReference(EntityBase target)
        {
            Target = target;
        }

        public EntityBase Target { get; private set; }

        /// <summary>
        /// Gives the target when it exists, is not deleted and is a T.
        /// </summary>
        public bool TryTargetAs<T>(out T target) where T : EntityBase
        {
            target = Target != null && !Target.IsDeleted ? Target as T : null;
            return target != null;
        }
    }

    /// <summary>
    /// The references of an entity to other entities.
    /// </summary>
    public class ReferenceCollection : IEnumerable<ObjectReference>
    {
        private readonly List<ObjectReference> references = new List<ObjectReference>();

        /// <summary>
        /// The targets that are not deleted.
        /// </summary>
        public List<EntityBase> AliveTargets
        {
            get { return references.Select(r => r.Target).Where(t => t != null && !t.IsDeleted).ToList(); }
        }

        internal void Add(EntityBase target)
        {
            references.Add(new ObjectReference(target));
        }

        public IEnumerator<ObjectReference> GetEnumerator()
        {
            return references.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace torneTec.SystemDesk.Entities.SoftwareSystems
{
    using torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;
    using torneTec.SystemDesk.Entities.Topology;

    /// <summary>
    /// A package of atomic software components.
    /// </summary>
    public class PackageValue : EntityBase
    {
        public PackageValue()
        {
            Components = new List<AtomicSoftwareComponentValue>();
        }

        public IList<AtomicSoftwareComponentValue> Components { get; private set; }

        internal override IEnumerable<EntityBase> Children
        {
            get { return Components.Cast<EntityBase>(); }
        }
    }

    /// <summary>
    /// A system: its topologies and the ECU configurations placed on no ECU.
    /// </summary>
    public class SystemValue : EntityBase
    {
        public SystemValue()
        {
            Topologies = new List<TopologyValue>();
            EcuConfigurations = new List<EcuConfiguration>();
        }

        public IList<TopologyValue> Topologies { get; private set; }

        public IList<EcuConfiguration> EcuConfigurations { get; private set; }

        internal override IEnumerable<EntityBase> Children
        {
            get { return Topologies.Cast<EntityBase>().Concat(EcuConfigurations); }
        }
    }
}

namespace torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent
{
    using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;

    /// <summary>
    /// An atomic software component (or a basic-software module component) with its behaviours.
    /// </summary>
    public class AtomicSoftwareComponentValue : EntityBase
    {
        public AtomicSoftwareComponentValue()
        {
            InternalBehaviours = new List<InternalBehaviourValue>();
        }

        public IList<InternalBehaviourValue> InternalBehaviours { get; private set; }

        internal override IEnumerable<EntityBase> Children
        {
            get { return InternalBehaviours.Cast<EntityBase>(); }
        }
    }
}

namespace torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour
{
    /// <summary>
    /// The internal behaviour of a component: its runnables and RTE events.
    /// </summary>
    public class InternalBehaviourValue : EntityBase
    {
        public InternalBehaviourValue()
        {
            Runnables = new List<RunnableValue>();
            Events = new List<RteEventValue>();
        }

        public IList<RunnableValue> Runnables { get; private set; }

        public IList<RteEventValue> Events { get; private set; }

        internal override IEnumerable<EntityBase> Children
        {
            get { return Runnables.Cast<EntityBase>().Concat(Events); }
        }
    }

    /// <summary>
    /// A runnable entity; TriggerEvents are the RTE events that start it.
    /// </summary>
    public class RunnableValue : EntityBase
    {
        public RunnableValue()
        {
            Category = string.Empty;
            TriggerEvents = new ReferenceCollection();
        }

        public string Category { get; set; }

        public ReferenceCollection TriggerEvents { get; private set; }

        internal override void OnDeleted()
        {
            NotifyMappingAffectors();
        }
    }

    /// <summary>
    /// An RTE event; RunnableValue is the runnable it starts.
    /// </summary>
    public class RteEventValue : EntityBase
    {
        public RunnableValue RunnableValue { get; internal set; }

        internal override void OnDeleted()
        {
            NotifyMappingAffectors();
        }
    }

    /// <summary>
    /// A periodic RTE event with its cycle time in seconds.
    /// </summary>
    public class TimingEventValue : RteEventValue
    {
        public double CycleTime { get; set; }
    }
}

namespace torneTec.SystemDesk.Entities.Timing
{
    using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;

    /// <summary>
    /// Timing figures of runnables (used by the OS builder).
    /// </summary>
    internal static class CycleTimes
    {
        /// <summary>
        /// The shortest cycle of the runnable's live timing events, or null when it has none.
        /// </summary>
        internal static double? Shortest(RunnableValue runnable)
        {
            return runnable.TriggerEvents.AliveTargets.OfType<TimingEventValue>().Select(e => (double?)e.CycleTime).Min();
        }
    }
}

namespace torneTec.SystemDesk.Entities.SoftwareSystems.ModeManagement
{
    using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;

    /// <summary>
    /// An RTE event raised by a mode switch.
    /// </summary>
    public class ModeSwitchEventValue : RteEventValue
    {
    }
}

namespace torneTec.SystemDesk.Entities.SoftwareSystems.PortInterface
{
    using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;

    /// <summary>
    /// An RTE event raised by received data.
    /// </summary>
    public class DataReceivedEventValue : RteEventValue
    {
    }
}

namespace torneTec.SystemDesk.Entities.Topology
{
    /// <summary>
    /// A topology of a system: its ECU instances.
    /// </summary>
    public class TopologyValue : EntityBase
    {
        public TopologyValue()
        {
            Ecus = new List<EcuInstanceValue>();
        }

        public IList<EcuInstanceValue> Ecus { get; private set; }

        internal override IEnumerable<EntityBase> Children
        {
            get { return Ecus.Cast<EntityBase>(); }
        }
    }

    /// <summary>
    /// An ECU instance of a topology: the ECU configurations placed on it.
    /// </summary>
    public class EcuInstanceValue : EntityBase
    {
        public EcuInstanceValue()
        {
            EcuConfigurations = new List<EcuConfiguration>();
        }

        public IList<EcuConfiguration> EcuConfigurations { get; private set; }

        internal override IEnumerable<EntityBase> Children
        {
            get { return EcuConfigurations.Cast<EntityBase>(); }
        }
    }
}
