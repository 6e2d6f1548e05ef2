#region Using directives

using System;
using System.Collections.Generic;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
using System.Linq;
using System.Reflection;
using System.Text;
using torneTec.SystemDesk.Components.RunnableMappingEditor.Properties;

#endregion


namespace torneTec.SystemDesk.Components.RunnableMappingEditor.Internal
{
    /// <summary>
    /// Represents a main function object and its properties.
    /// </summary>
    internal class MainFunctionWrapper : IRunnableWrapper
    {
        #region private members

        private RunnableValue runnable;
        private IRteTaskWrapper rteTaskWrapper;

        private string name;
        private string category;
        private string sampleTime;
        private string triggerEvents;
        private string runnableTooltip;
        private readonly ISchM schM;
        private List<ISchMMainFunctionMapping> runnableMappings;

        #endregion

        /// <summary>
        /// Gets the name of the main function.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets the category of the main function.
        /// </summary>
        public string Category
        {
            get { return category; }
        }

        /// <summary>
        /// Gets the trigger events, which activate this main function.
        /// </summary>
        public string TriggerEvents
        {
            get { return triggerEvents; }
        }

        /// <summary>
        /// Gets the sample time of the main function.
        /// </summary>
        public string SampleTime
        {
            get { return sampleTime; }
        }

        /// <summary>
        /// Gets the qualified name of the main function.
        /// </summary>
        public string RunnableTooltip
        {
            get { return runnableTooltip; }
        }

        /// <summary>
        /// Gets the name of the RTE task mapped to.
        /// </summary>
        public string TaskName
        {
            get { return (rteTaskWrapper != null) ? rteTaskWrapper.Name : string.Empty; }
        }

        /// <summary>
        /// Gets whether a RTE task is mapped to.
        /// </summary>
        public bool IsMapped
        {
            get { return (rteTaskWrapper != null); }
        }


        /// <summary>
        /// Gets or sets the RTE task.
        /// </summary>
        public IRteTaskWrapper RteTaskWrapper
        {
            get { return rteTaskWrapper; }
            set { rteTaskWrapper = value; }
        }

        /// <summary>
        /// Gets or sets the runnable element.
        /// </summary>
        public RunnableValue Runnable
        {
            get { return runnable; }
            set { runnable = value; }
        }

        /// <summary>
        /// Gets or sets the position in task of the main function.
        /// </summary>
        public long PositionInTask
        {
            get
            {
                return positionInTask;
            }
            set
            {
                positionInTask = value;
                // The setter pushes the new position into every configured mapping, so the grid
                // value and the configuration stay in step.
                this.runnableMappings.ForEach(p => p.SchMPositionInTask = value);
            }
        }

        private long positionInTask;

        /// <summary>
        /// Gets whether the main function is a runnable.
        /// </summary>
        public bool IsRunnable
        {
            get { return isRunnable; }
        }
        private readonly bool isRunnable;

        /// <summary>
        /// Gets whether the main function is actually the main funtion.
        /// </summary>
        public bool IsMainFunction
        {
            get { return isMainFunction; }
        }
        private readonly bool isMainFunction;

        /// <summary>
        /// Gets whether the main function has trigger events.
        /// </summary>
        public bool HasTriggerEvents
        {
            get { return ((runnable != null) && runnable.TriggerEvents.AliveTargets.Any()); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MainFunctionWrapper"/> class for main functions.
        /// </summary>
        /// <param name="runnable">The runnable element.</param>
        /// <param name="schM">The ISchM element.</param>
        /// <param name="task">the current RTE task</param>
        internal MainFunctionWrapper(RunnableValue runnable, ISchM schM, RteTaskWrapper task = null)
        {
            isRunnable = false;
            isMainFunction = true;

            this.runnable = runnable;
            this.schM = schM;
            this.rteTaskWrapper = task;

            runnableTooltip = runnable.QualifiedName;

            runnableMappings = new List<ISchMMainFunctionMapping>();

            name = (this.runnable.IsDeleted) ? Resources.Deleted : this.runnable.Name;
            category = (this.runnable.IsDeleted) ? string.Empty : this.runnable.Category.ToString ();

            UpdateTriggerEvents();
        }

        /// <summary>
        /// Updates the trigger events.
        /// </summary>
        public void UpdateTriggerEvents()
        {
            StringBuilder events = new StringBuilder();
            bool anyTriggerEventIsDistinct = false;
            // A value of -1 means no shortest cycle time is known, and SampleTime then shows "-1".
            double minimalSampleTime = -1;
            if (this.runnable != null && !this.runnable.IsDeleted)
            {
                foreach (ObjectReference obref in runnable.TriggerEvents)
                {
                    RteEventValue trigger;
                    if (obref.TryTargetAs<RteEventValue>(out trigger))
                    {
                        if (events.Length > 0)
                        {
                            events.Append(", ");
                        }

                        events.Append(trigger.Name);

                        TimingEventValue tevent = trigger as TimingEventValue;
                        if (tevent != null)
                        {
                            // Once any non-timing event is seen, the minimum search stops for
                            // good, so later timing events cannot restore a cycle time.
                            if (!anyTriggerEventIsDistinct)
                            {
                                // Keeps the shortest cycle, e.g. timing events of 0.01 and 0.005
                                // give 0.005.
                                if (minimalSampleTime == -1 || tevent.CycleTime < minimalSampleTime)
                                {
                                    minimalSampleTime = tevent.CycleTime;
                                }
                            }
                        }
                        else
                        {
                            // A trigger that is not a timing event makes the main function
                            // non-periodic, so the sample time is reset to -1.
                            minimalSampleTime = -1;
                            anyTriggerEventIsDistinct = true;
                        }
                    }
                }
            }
            this.triggerEvents = events.ToString();
            // Formatted with the current culture, so the decimal separator follows the user's
            // locale settings.
            this.sampleTime = minimalSampleTime.ToString();
        }

        /// <summary>
        /// Adds configuration specific information to the main function wrapper.
        /// </summary>
        /// <param name="moduleContainer"></param>
        public void AddRunnableMapping(IModuleContainer moduleContainer)
        {

            ISchMMainFunctionMapping mapping = (ISchMMainFunctionMapping)moduleContainer;

            //don't add mapping twice!
            if (!runnableMappings.Contains(mapping))
            {
                // The position is taken from the last mapping added, and a duplicate mapping
                // leaves it unchanged.
                this.positionInTask = mapping.SchMPositionInTask;
                runnableMappings.Add(mapping);
            }

        }

        /// <summary>
        /// Maps this main function periodically to the given task.
        /// </summary>
        /// <param name="taskWrapper">the rte task wrapper object to map to</param>
        public void MapToTask(IRteTaskWrapper taskWrapper)
        {
            this.rteTaskWrapper = taskWrapper;


            // The wrapper holds at most one mapping after this call, even if several were
            // collected through AddRunnableMapping.
            runnableMappings.Clear();

            // Reuses an existing mapping for this runnable so that its position in the task is
            // kept and no duplicate entry is created.
            ISchMMainFunctionMapping mapping = schM.SchMMainFunctionMapping.FirstOrDefault(p => GetRunnableRef(p) == runnable);

            if (mapping == null)
            {
                mapping = schM.SchMMainFunctionMapping.AddNew(runnable.Name);
                // A new mapping must get its reference right away, or the lookup above would not
                // find it the next time.
                SetRunnableRef(mapping, runnable);
            }

            // Writes the task's OS task as a string, so taskWrapper must be non-null with a
            // non-null OSTask.
            mapping.SchMMappedToTask = taskWrapper.OSTask.ToString();

            runnableMappings.Add(mapping);
        }


        /// <summary>
        /// Call this method to unmap this main function.
        /// </summary>
        public void UnmapFromTask()
        {
            this.rteTaskWrapper = null;
            this.runnableMappings.Clear();

            // Only the task reference is cleared; the mapping container stays in the configuration
            // together with its position.
            ISchMMainFunctionMapping mapping = schM.SchMMainFunctionMapping.FirstOrDefault(p => GetRunnableRef(p) == runnable);

            if (mapping != null)
            {
                mapping.SchMMappedToTask = null;
            }
        }

        /// <summary>
        /// Removes the main function mappings and the main function from the current task.
        /// </summary>
        public void Unmap()
        {
            // Unlike UnmapFromTask, this deletes the mapping containers from the configuration,
            // and only those tracked by this wrapper.
            this.runnableMappings.ForEach(p => this.schM.SchMMainFunctionMapping.Remove(p));

            this.runnableMappings.Clear();

            rteTaskWrapper = null;
        }


        /// <summary>
        /// Returns null when the mapping is null, when its reference is empty, or when the target
        /// is not a RunnableValue.
        /// </summary>
        internal static RunnableValue GetRunnableRef(ISchMMainFunctionMapping mapping)
        {
            if (mapping != null && !string.IsNullOrEmpty(mapping.SchMMainFunctionRef))
            {
                return ((ContainerBase)mapping).Root.GetModuleManager().GetRefTargetObject(mapping.SchMMainFunctionRef) as RunnableValue;
            }

            return null;

        }


        static void SetRunnableRef(ISchMMainFunctionMapping mapping, RunnableValue runnable)
        {
            // The reference is stored by qualified name, so it is resolved again through the
            // module manager on each lookup.
            mapping.SchMMainFunctionRef = runnable.QualifiedName;
        }


        static internal bool IsTornetecRteConfig(IModuleContainer container)
        {
            // Reflection checks whether the configuration root exposes a RteOsInteraction
            // property, without a compile-time dependency on that root type.
            PropertyInfo info = ((ContainerBase)container).Root.GetType().GetProperty("RteOsInteraction");
            return (info != null);
        }

        internal static bool IsTypeOf(Type wrapperType)
        {
            return wrapperType == typeof(MainFunctionWrapper);
        }

        internal static IRunnableWrapper CreateInstance(RunnableValue runnableValue, ISchM schM, RteTaskWrapper rteTaskWrapper)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            var parameters = new object[] { runnableValue, schM, rteTaskWrapper };
            // Reflection with non-public binding flags is needed because the constructor is
            // internal.
            return (IRunnableWrapper)Activator.CreateInstance(typeof(MainFunctionWrapper), flags, null, parameters, null);
        }

        public override bool Equals(object obj)
        {
            if (obj is MainFunctionWrapper)
            {
                MainFunctionWrapper wrapper = (MainFunctionWrapper)obj;
                return (wrapper.runnable == this.runnable);
            }

            if (obj is RunnableValue)
            {
                // A deleted runnable compares as null, so it never equals any RunnableValue.
                return (this.runnable.IsDeleted ? null : this.runnable) == obj;
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {

            // Wrappers of the same runnable are equal, deleted or not, so they share its hash.
            return this.runnable.GetHashCode();

        }


    }
}
