namespace torneTec.SystemDesk.Components.RunnableMappingEditor.Internal
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using torneTec.SystemDesk.Entities.EntityFoundation.Core;
    using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
    using CmnEcuConfigBaseServices;
    using torneTec.SystemDesk.Entities;
    using RunnableMappingEditor.Properties;

    /// <summary>
    /// wraps the RunnableValue and maybe the OSTask
    /// </summary>
    internal class RunnableWrapper : IRunnableWrapper
    {
        /// <summary>
        /// Name, category, tooltip and trigger text are captured at construction; only
        /// UpdateTriggerEvents refreshes trigger events and sample time afterwards.
        /// </summary>
        private RunnableValue runnable;
        private IRteTaskWrapper rteTaskWrapper;
        private string name;
        private string category;
        private string sampleTime;
        private string triggerEvents;
        private string runnableTooltip;

        private readonly ISwComponentInstance swComponentInstance;
        private List<IRunnableEntityMapping> runnableMappings;
        private readonly bool isRunnable;
        private readonly bool isMainFunction;
        private long positionInTask;

        /// <summary>
        /// Name of the runnable
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Category of the runnable
        /// </summary>
        public string Category
        {
            get { return this.category; }
        }

        /// <summary>
        /// Trigger events of the Runnable (for gridcontrol)
        /// </summary>
        public string TriggerEvents
        {
            get { return this.triggerEvents; }
        }

        /// <summary>
        /// SampleTime of the Runnable (for gridcontrol)
        /// </summary>
        public string SampleTime
        {
            get { return this.sampleTime; }
        }

        /// <summary>
        /// Runnables Tooltip
        /// </summary>
        public string RunnableTooltip
        {
            get { return this.runnableTooltip; }
        }

        /// <summary>
        /// Tasks name the runnable is mapped to
        /// </summary>
        public string TaskName
        {
            get
            {
                if (this.rteTaskWrapper != null)
                {
                    return this.rteTaskWrapper.Name;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Is mapped?
        /// </summary>
        public bool IsMapped
        {
            get { return !(this.rteTaskWrapper == null); }
        }

        /// <summary>
        /// Getter/Setter for the Task the runnable is mapped to
        /// </summary>
        public IRteTaskWrapper RteTaskWrapper
        {
            get { return this.rteTaskWrapper; }
            set { this.rteTaskWrapper = value; }
        }

        /// <summary>
        /// Getter/Setter for the runnable
        /// </summary>
        public RunnableValue Runnable
        {
            get { return this.runnable; }
            set { this.runnable = value; }
        }

        /// <summary>
        /// Set PositionInTask = value for stored mappings in this wrapper
        /// </summary>
        public long PositionInTask
        {
            get
            {
                return this.positionInTask;
            }
            set
            {
                this.positionInTask = value;
                // Setting the position also writes it into every stored mapping, so all trigger
                // event entries of this runnable share one position in the task.
                this.runnableMappings.ForEach(p => p.PositionInTask = value);
            }
        }

        /// <summary>
        /// indicates wether this instance wraps a runnable or function
        /// </summary>
        public bool IsRunnable
        {
            get
            {
                return this.isRunnable;
            }
        }

        /// <summary>
        /// indicates wether this runnable is the modules main function or not
        /// </summary>
        public bool IsMainFunction
        {
            get
            {
                return this.isMainFunction;
            }
        }

        /// <summary>
        /// Indicates if the underlaying runnable holds trigger events.
        /// </summary>
        public bool HasTriggerEvents
        {
            get
            {
                // Counts only alive trigger event targets; a runnable without any is mapped
                // through a single entry for the runnable itself.
                return (this.runnable != null && this.runnable.TriggerEvents.AliveTargets.Any());
            }
        }

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="runnable">runnable to wrap</param>
        /// <param name="swComponentInstance">runnable's moduleContainer (filter mappings for this instance)</param>
        /// <param name="task">the tasks to show the runnable in editor under it</param>
        internal RunnableWrapper(RunnableValue runnable, ISwComponentInstance swComponentInstance, RteTaskWrapper task = null)
        {
            isRunnable = true;
            isMainFunction = false;

            this.runnable = runnable;
            this.swComponentInstance = swComponentInstance;
            this.rteTaskWrapper = task;

            this.runnableTooltip = runnable.QualifiedName;
            this.runnableMappings = new List<IRunnableEntityMapping>();

            // A deleted runnable shows the localized deleted text and an empty category instead of
            // reading its data.
            this.name = this.runnable.IsDeleted ? Resources.Deleted : this.runnable.Name;
            this.category = this.runnable.IsDeleted ? string.Empty : this.runnable.Category.ToString();

            this.UpdateTriggerEvents();
        }

        /// <summary>
        /// searchs given moduleConfigurations runnableEntityMapping containter
        /// for entries which reference this runnable and store
        /// all hits internally (runnableMappings)
        /// </summary>
        /// <param name="moduleContainer">moduleConfiguration to filter mappings</param>
        public void AddRunnableMapping(IModuleContainer moduleContainer)
        {
            var mapping = (IRunnableEntityMapping)moduleContainer;
            // The same mapping is stored once; a mapping with a position overwrites the wrapper's
            // position, so the last one added wins.
            if (!this.runnableMappings.Contains(mapping))
            {
                if (mapping.PositionInTask.HasValue)
                {
                    this.positionInTask = mapping.PositionInTask.Value;
                }
                
                this.runnableMappings.Add(mapping);
            }
        }

        /// <summary>
        /// Update Runnable Events representation
        /// </summary>
        public void UpdateTriggerEvents()
        {
            StringBuilder events = new StringBuilder();
            bool anyTriggerEventIsDistinct = false;
            
            // -1 marks an undefined sample time. Example: timing events of 0.01 and 0.005 give
            // "0.005"; any non-timing event forces "-1" for the rest of the loop.
            double minimalSampleTime = -1;

            if ((this.runnable != null) && (!this.runnable.IsDeleted))
            {                
                foreach (ObjectReference ob in this.runnable.TriggerEvents)
                {
                    RteEventValue triggerEvent;
                    if (ob.TryTargetAs<RteEventValue>(out triggerEvent))
                    {
                        if (events.Length > 0)
                        {
                            events.Append(", ");
                        }

                        events.Append(triggerEvent.Name);

                        if (triggerEvent is TimingEventValue)
                        {
                            // take the smallest cycle time of all timing events
                            if (!anyTriggerEventIsDistinct)
                            {
                                var timingEvent = (TimingEventValue)triggerEvent;

                                //if this runnables doesn't have a period yet
                                //or the current TriggerEvent is shorter
                                if ((minimalSampleTime == -1) || (timingEvent.CycleTime < minimalSampleTime))
                                {
                                    minimalSampleTime = timingEvent.CycleTime;
                                }
                            }
                        }
                        else
                        {
                            minimalSampleTime = -1; // not clearly defined
                            anyTriggerEventIsDistinct = true;
                        }
                    }
                }
            }

            this.triggerEvents = events.ToString();
            // Formatted with the current culture, so the decimal separator follows the user's
            // settings.
            this.sampleTime = minimalSampleTime.ToString();
        }

        /// <summary>
        /// Perform a mapping to a task
        /// </summary>
        /// <param name="taskWrapper">the task to map the runnable to</param>
        public void MapToTask(IRteTaskWrapper taskWrapper)
        {
            this.rteTaskWrapper = taskWrapper;
            // Stored mappings are rebuilt from scratch so they match exactly the entries now
            // pointing at the new task.
            this.runnableMappings.Clear();

            // mapping for each TriggerEvent
            if (this.runnable.TriggerEvents.AliveTargets.Count > 0)
            {
                foreach (RteEventValue rteEvent in this.Runnable.TriggerEvents.AliveTargets)
                {
                    var containers = this.swComponentInstance.RunnableEntityMapping;
                    // Existing entries are matched by event path, so remapping reuses an entry
                    // rather than adding a duplicate.
                    var mapping = containers.FirstOrDefault(p => rteEvent.QualifiedName.FullPath.Equals(p.RTEEventRef));
                    if (mapping == null)
                    {
                        //create a new entry
                        mapping = this.swComponentInstance.RunnableEntityMapping.AddNew(rteEvent.Name);
                        mapping.RTEEventRef = rteEvent.QualifiedName.FullPath;
                        SetRunnableRef(mapping, this.Runnable);
                    }

                    //refresh taskref information
                    mapping.MappedToTaskRef = taskWrapper.OSTask.ToString();
                    this.runnableMappings.Add(mapping);
                }
            }
            else
            {
                // mapping for the runnable itself
                IContainers<IRunnableEntityMapping> containers = this.swComponentInstance.RunnableEntityMapping;
                // Without trigger events the entry is found through the runnable reference, which
                // GetRunnableRef reads by reflection and may yield null.
                IRunnableEntityMapping mapping = containers.FirstOrDefault(p => GetRunnableRef(p) == this.runnable);
                if (mapping == null)
                {
                    //create a new entry
                    mapping = this.swComponentInstance.RunnableEntityMapping.AddNew(this.Runnable.Name);
                    SetRunnableRef(mapping, this.Runnable);
                }

                mapping.MappedToTaskRef = taskWrapper.OSTask.ToString();
                this.runnableMappings.Add(mapping);
            }
        }

        /// <summary>
        /// removes mapping of runnable but keeps all entries
        /// </summary>
        public void UnmapFromTask()
        {
            this.rteTaskWrapper = null;
            // Unlike Unmap, entries stay in the module configuration; only their task reference is
            // cleared.
            this.runnableMappings.Clear();

            // Unmap for each entry of this runnable
            if (this.runnable.TriggerEvents.AliveTargets.Count > 0)
            {
                foreach (RteEventValue rteEvent in this.Runnable.TriggerEvents.AliveTargets)
                {
                    IContainers<IRunnableEntityMapping> containers = this.swComponentInstance.RunnableEntityMapping;
                    IRunnableEntityMapping mapping = containers.FirstOrDefault(p => p.RTEEventRef != null && p.RTEEventRef.Equals(rteEvent.QualifiedName.FullPath));

                    if (mapping != null)
                    {
                        mapping.MappedToTaskRef = null;
                    }
                }
            }
            else
            {
                // Unmap for each entry of this runnable
                IContainers<IRunnableEntityMapping> containers = this.swComponentInstance.RunnableEntityMapping;
                IRunnableEntityMapping mapping = containers.FirstOrDefault(p => GetRunnableRef(p) == this.runnable);

                if (mapping != null)
                {
                    mapping.MappedToTaskRef = null;
                }
            }
        }

        /// <summary>
        /// removes ALL runnable entries from modul configuration 
        /// </summary>
        public void Unmap()
        {
            // Removes only the entries stored in this wrapper; entries not collected by MapToTask
            // or AddRunnableMapping remain.
            runnableMappings.ForEach(p => this.swComponentInstance.RunnableEntityMapping.Remove(p));
            runnableMappings.Clear();

            this.rteTaskWrapper = null;
        }

        /// <summary>
        /// Get runnable instance referenced by specified mapping.
        /// </summary>
        /// <param name="mapping">Referencing mapping to get referenced runnable for.</param>
        /// <returns>Referenced runnable or null.</returns>
        internal static RunnableValue GetRunnableRef(IRunnableEntityMapping mapping)
        {
            // Use reflection since SystemDesk 3.0 does not support mapping.RunnableRef
            PropertyInfo pi = mapping.GetType().GetProperty("RunnableRef");
            RunnableValue runnable = null;
            if (pi != null)
            {
                var runnableQName = (string)pi.GetValue(mapping, null);
                if (!string.IsNullOrEmpty(runnableQName))
                {
                    runnable = ((ContainerBase)mapping).Root.GetModuleManager().GetRefTargetObject(runnableQName) as RunnableValue;
                }
            }

            return runnable;
        }

        /// <summary>
        /// Supports torneTec.SystemDesk 3.0 and greater. In version 3.0 the RuanbleRef property does not exist.
        /// </summary>
        /// <param name="mapping"></param>
        /// <param name="runnable"></param>
        private static void SetRunnableRef(IRunnableEntityMapping mapping, RunnableValue runnable)
        {
            PropertyInfo pi = mapping.GetType().GetProperty("RunnableRef");
            if (pi != null)
            {
                // Without a RunnableRef property nothing is written, so the entry is then found
                // only through its event reference.
                pi.SetValue(mapping, runnable.QualifiedName.FullPath, null);
            }
        }

        /// <summary>
        /// For compatibility reasons  with SystemDesk 3.0, we have to tolerate that  certain properties 
        /// can be missing in the DTD. This function checks the specified "RteOsInteraction" property is known.
        /// </summary>
        /// <param name="container"></param>
        /// <returns>True if supported, otherwise False</returns>
        internal static bool IsTornetecRteConfig(IModuleContainer container)
        {
            // True only when the root type has a property named RteOsInteraction.
            PropertyInfo pi = ((ContainerBase)container).Root.GetType().GetProperty("RteOsInteraction");

            return pi != null;
        }

        internal static bool IsTypeOf(Type wrapperType)
        {
            return (typeof(RunnableWrapper) == wrapperType);
        }

        /// <summary>
        /// used for reflexion for compatibility purposes
        /// </summary>
        /// <param name="runnableValue"></param>
        /// <param name="moduleContainer"></param>
        /// <param name="rteTaskWrapper"></param>
        /// <returns></returns>
        internal static IRunnableWrapper CreateInstance(RunnableValue runnableValue, IModuleContainer moduleContainer, RteTaskWrapper rteTaskWrapper)
        {
            BindingFlags bflags = BindingFlags.Instance | BindingFlags.NonPublic;
            object[] arguments = { runnableValue, moduleContainer, rteTaskWrapper };

            // The constructor is internal, so the non-public binding flag is needed for Activator
            // to find it.
            return (IRunnableWrapper)Activator.CreateInstance(typeof(RunnableWrapper), bflags, null, arguments, null);
        }

        /// <summary>
        /// Check equality of underlaying runnable
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj is RunnableWrapper)
            {
                return ((RunnableWrapper)obj).runnable == this.runnable;
            }
            else if (obj is RunnableValue)
            {
                // A deleted runnable never equals a RunnableValue.
                var r = this.runnable.IsDeleted ? null : this.runnable;
                return r == obj;
            }
            else
            {
                return base.Equals(obj);
            }
        }

        /// <summary>
        /// get Hashcode for runnable
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Wrappers of the same runnable are equal, deleted or not, so they share its hash.
            return this.runnable.GetHashCode();
        }
    }
}
