/*
 * Wraps one OS task for the runnable-mapping editor, keeping its name, schedule and priority in
 * step with the task object and its expected tick duration and task type in step with a matching
 * RteUsedOsActivation entry of the RTE configuration, which is reached by reflection and created
 * when missing. It also keeps an ordered, bindable list of runnable wrappers that are mapped to
 * the task. Each wrapper's PositionInTask is kept equal to its list index by the map, unmap and
 * move methods. Almost every accepted change ends with runnableMappingWrapper.ExportModule(), so
 * the module is exported after each edit. Rejected names are reported through warning messages
 * instead of exceptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.Components.RunnableMappingEditor.Exceptions;
using torneTec.SystemDesk.Components.RunnableMappingEditor.Messages;
using torneTec.SystemDesk.Components.RunnableMappingEditor.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
using torneTec.SystemDesk.Entities.SoftwareSystems.ModeManagement;
using torneTec.SystemDesk.Entities.Timing;

namespace torneTec.SystemDesk.Components.RunnableMappingEditor.Internal
{
    /// <summary>
    /// Holds the OS task, its cached settings and the runnable wrappers mapped to it; the
    /// constructor needs a non-null task, because UpdateTask reads its name, schedule and priority
    /// at once.
    /// </summary>
    internal class RteTaskWrapper
        : IRteTaskWrapper
    {
        #region Member Variables

        /// <summary>
        /// Upper bound on name length used by CheckForAutosarIdentifier; a name of 129 characters
        /// is rejected.
        /// </summary>
        private const int cIdentifierMaximumLength = 128;
        private const int largestStringSize = 32000;
        
        private string name = string.Empty;
        /// <summary>
        /// Returned by SampleTime while no activation entry exists, so -1 stands for a tick
        /// duration that was never read.
        /// </summary>
        private double sampleTime = -1d;

        /// <summary>
        /// Owner of all task wrappers: used for the name uniqueness check, for looking up component
        /// instances and SchM modules, and for ExportModule after each change.
        /// </summary>
        private IRunnableMappingEntitiesWrapper runnableMappingWrapper;

        private string taskType;
        private string schedule;
        private long priority;

        /// <summary>
        /// RteUsedOsActivation element that belongs to this task; its properties are read and
        /// written only by name, so it stays typed as object, and it is null when the configuration
        /// offers no RteOsInteraction.
        /// </summary>
        private object rteUsedOsActivation;

        #endregion Member Variables

        #region Constructors

        internal RteTaskWrapper(IOsTask task, IRunnableMappingEntitiesWrapper runnableMappingWrapper)
        {
            this.RunnableWrappers = new BindingList<IRunnableWrapper>();
            this.runnableMappingWrapper = runnableMappingWrapper;
            // Runs last so the list exists before any wrapper is added and runnableMappingWrapper
            // is set before UpdateTask uses it.
            this.UpdateTask(task);
        }

        #endregion Constructors

        #region IRteTask implementation

        public IOsTask OSTask
        {
            get;
            private set;
        }

        /// <summary>
        /// Order in this list is the execution order in the task; the methods below keep each
        /// wrapper's PositionInTask equal to its index.
        /// </summary>
        public BindingList<IRunnableWrapper> RunnableWrappers
        {
            get;
            set;
        }

        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                // The check returns an exception object instead of throwing it; any non-null
                // result means the name is not a valid identifier and the setter stops after the
                // warning.
                CIdentifierFormatException exception = CheckForAutosarIdentifier(value);

                if (exception != null)
                {
                    NoValidIdentifierWarningMessage noValidIdentifierWarning = new NoValidIdentifierWarningMessage();
                    noValidIdentifierWarning.Submit().Display();
                    return;
                }

                // An unchanged name is ignored, and without an OS task nothing is written, so
                // setting the name before OSTask is assigned has no effect.
                if (this.OSTask != null && !string.Equals(this.name, value))
                {
                    // Fails when another task wrapper already uses the name, and also when the
                    // owner or its wrapper list is null, so a rename is then reported as a
                    // duplicate.
                    if (this.CheckTaskName(value))
                    {
                        this.name = value;
                        this.OSTask.SetName(this.name);
                        this.runnableMappingWrapper.ExportModule();
                    }
                    else
                    {
                        AlreadyExistsIdentifierWarningMessage alreadyExistsIdentifierWarning = new AlreadyExistsIdentifierWarningMessage();
                        alreadyExistsIdentifierWarning.Submit().Display();
                    }
                }
            }
        }

        public double SampleTime
        {
            get
            {
                // The activation entry, when present, overrides the cached value on every read; a
                // value that does not parse as a double in the current culture stores 0, not -1.
                if (this.rteUsedOsActivation != null)
                {
                    double result;
                    double.TryParse(this.rteUsedOsActivation.GetProperty<object>("RteExpectedTickDuration").ToString(), out result);
                    this.sampleTime = result;
                }

                return this.sampleTime;
            }

            set
            {
                // With no activation entry the assignment is dropped entirely, so the getter keeps
                // returning the cached value.
                if (this.rteUsedOsActivation != null)
                {
                    // Avoid multiple refreshes of properties --> refresh because of axis max value -> refresh because of RteEvents creation...
                    RunnableMappingEditorControl.AvoidRefresh = true;
                    
                    this.sampleTime = value;
                    this.rteUsedOsActivation.SetProperty("RteExpectedTickDuration", this.sampleTime);
                    this.runnableMappingWrapper.ExportModule();

                    // The flag is cleared only after ExportModule returns, so the refreshes it
                    // suppresses cover both the property write and the export.
                    RunnableMappingEditorControl.AvoidRefresh = false;
                }
            }
        }

        public string[] TaskTypeNames
        {
            get
            {
                if (rteUsedOsActivation != null)
                {
                    // The names come from the enum type of the RteExpectedTaskType property, so
                    // they are valid inputs for the TaskType setter; without an activation entry
                    // an empty array is returned.
                    return Enum.GetNames(rteUsedOsActivation.GetType().GetProperty("RteExpectedTaskType").PropertyType);
                }
                else
                    return new string[0];
            }
        }

        public string TaskType
        {
            get
            {
                // Filled by UpdateTask from the activation entry and afterwards only by a
                // successful set; it is null when no entry exists.
                return this.taskType;
            }

            set
            {
                try
                {
                    if (this.rteUsedOsActivation != null)
                    {
                        // Example: a value that names no member makes GetField return null, the
                        // next line throws, and the catch below leaves the entry, the cached
                        // string and the export untouched.
                        var taskTypeEnum = this.rteUsedOsActivation.GetType().GetProperty("RteExpectedTaskType").PropertyType;
                        var taskType = (Enum)Activator.CreateInstance(taskTypeEnum);
                        var taskTypeField = taskTypeEnum.GetField(value);
                        // GetField finds the static enum field, so the instance from
                        // CreateInstance is ignored by GetValue; the int cast requires the enum's
                        // underlying type to be int.
                        var taskTypeValue = (int)taskTypeField.GetValue(taskType);
                        object eTask = Enum.ToObject(taskTypeEnum, taskTypeValue);

                        this.rteUsedOsActivation.SetProperty("RteExpectedTaskType", eTask);
                        this.taskType = value;
                        this.runnableMappingWrapper.ExportModule();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public string Schedule
        {
            get
            {
                return this.schedule;
            }

            set
            {
                try
                {
                    // A name that is not an EnumOsTaskSchedule member throws inside the try
                    // block, so OSTask and the stored string are both left unchanged.
                    EnumOsTaskSchedule osTaskSchedule = (EnumOsTaskSchedule)Enum.Parse(typeof(EnumOsTaskSchedule), value);
                    // The string is stored even without an OS task or when the schedule is
                    // unchanged; only a real change is written to the task and exported.
                    this.schedule = value;
                    if (this.OSTask != null && this.OSTask.OsTaskSchedule != osTaskSchedule)
                    {
                        this.OSTask.OsTaskSchedule = osTaskSchedule;
                        this.runnableMappingWrapper.ExportModule();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public long Priority
        {
            get
            {
                return this.priority;
            }

            set
            {
                // Every accepted assignment exports, even when the value equals the current
                // priority.
                if (this.OSTask != null)
                {
                    this.priority = value;
                    this.OSTask.OsTaskPriority = value;
                    this.runnableMappingWrapper.ExportModule();
                }
            }
        }

        #endregion IRteTask implementation

        #region Private functions

        private bool CheckTaskName(string newName)
        {
            // Counts all wrappers, including this one, so renaming a task to another task's name
            // fails while its own unchanged name never reaches this check.
            return this.runnableMappingWrapper != null && this.runnableMappingWrapper.RteTaskWrappers != null
                && this.runnableMappingWrapper.RteTaskWrappers.Count(t => string.Equals(t.Name, newName)) == 0;
        }

        private void UpdateTask(IOsTask osTask)
        {
            // OSTask must be assigned first: the Name and Priority setters ignore values while it
            // is null.
            this.OSTask = osTask;
            // Going through the setter validates the name and checks it for uniqueness; an invalid
            // or duplicate task name shows a warning and leaves the name empty.
            this.Name = osTask.GetName();
            this.Schedule = osTask.OsTaskSchedule.ToString();
            this.Priority = osTask.OsTaskPriority;

            string fullTaskName = osTask.ToString();
            // The task's ToString result is the reference matched against RteActivationOsTaskRef,
            // while its short name names a newly added entry.
            this.rteUsedOsActivation = this.GetOrCreateUsedOsActivation(fullTaskName, osTask.GetName());
            if (this.rteUsedOsActivation != null)
            {
                // Stored as the enum member name, matching the strings that TaskTypeNames lists
                // and the setter accepts.
                this.taskType = this.rteUsedOsActivation.GetProperty<object>("RteExpectedTaskType").ToString();
            }
            else
            {
                this.taskType = null;
            }
        }

        private object GetOrCreateUsedOsActivation(string fullTaskName, string taskName)
        {
            // No configuration or no RteOsInteraction property means no activation entry;
            // SampleTime and TaskType then work only on cached values.
            if (this.runnableMappingWrapper.RteConfiguration == null)
            {
                return null;
            }

            PropertyInfo rteOsInteractionPropertyInfo = this.runnableMappingWrapper.RteConfiguration.GetType().GetProperty("RteOsInteraction");
            if (rteOsInteractionPropertyInfo == null)
            {
                return null;
            }
            var rteOsInteraction =
                rteOsInteractionPropertyInfo.GetValue(this.runnableMappingWrapper.RteConfiguration, null);
            
            object usedOsActivation = rteOsInteraction.GetProperty("RteUsedOsActivation");

            object result = null;
            // The loop has no break, so when several entries reference the same task the last one
            // wins.
            foreach (var elementInUsedOsActivation in (IEnumerable)usedOsActivation)
            {
                if (fullTaskName == (string)elementInUsedOsActivation.GetProperty("RteActivationOsTaskRef"))
                {
                    result = elementInUsedOsActivation;
                }
            }

            // If no activation is available, add a new (default) one
            if (result == null)
            {
                // Creating the entry here means every task wrapper built under a configuration
                // with RteOsInteraction ends up with an activation entry referencing its task.
                result = usedOsActivation.CallMethod("AddNew", taskName);
                result.SetProperty("RteActivationOsTaskRef", fullTaskName);
            }

            return result;
        }

        public void CreateRunnableWrappers<TWrapper, TContainer>(IOrderedEnumerable<TContainer> runnableMappings)
             where TWrapper : IRunnableWrapper
             where TContainer : IModuleContainer
        {
            if (runnableMappings != null && runnableMappings.Any())
            {
                // The module manager is taken from the first container's root and used for every
                // mapping, so all mappings are resolved against the same module.
                ModuleManager moduleManager = ((ContainerBase)(object)runnableMappings.ElementAt(0)).Root.GetModuleManager();
                Type wrapperType = typeof(TWrapper);
                foreach (TContainer mapping in runnableMappings)
                {
                    RunnableValue runnableValue = GetRunnableValue(wrapperType, mapping, moduleManager);
                    if (runnableValue is RunnableValue)
                    {
                        // An existing wrapper for the same runnable is reused, so several mappings
                        // of one runnable end up on one wrapper instead of duplicates.
                        IRunnableWrapper runnableWrapper = RunnableWrappers.FirstOrDefault(t => t.Runnable == runnableValue);
                        if (runnableWrapper == null)
                        {
                            runnableWrapper = CreateWrapperInstance<TWrapper>(wrapperType, runnableValue);
                        }

                        // The exact type is compared, so a wrapper of another kind that already
                        // exists for the same runnable is not given this mapping; a runnable without
                        // a component instance or SchM module gets no wrapper.
                        if (runnableWrapper != null && runnableWrapper.GetType() == typeof(TWrapper))
                        {
                            runnableWrapper.AddRunnableMapping(mapping);
                            if (!RunnableWrappers.Contains(runnableWrapper))
                            {
                                RunnableWrappers.Add(runnableWrapper);
                            }
                        }
                    }
                }
            }
        }

        public void SortRunnableWrappers()
        {
            if (RunnableWrappers.Count <= 1)
            {
                return;
            }

            List<IRunnableWrapper> runnableWrappers = new List<IRunnableWrapper>(RunnableWrappers);
            // Sorts by PositionInTask ascending; example: positions 2, 0, 1 become 0, 1, 2 in list
            // order.
            runnableWrappers.Sort((wrapper1, wrapper2) => (int)(wrapper1.PositionInTask - wrapper2.PositionInTask));
            bool raiseEvents = RunnableWrappers.RaiseListChangedEvents;
            // Change events are suppressed while the list is cleared and refilled, and
            // ResetBindings then sends a single reset even if an Add throws.
            RunnableWrappers.RaiseListChangedEvents = false;
            try
            {
                RunnableWrappers.Clear();
                runnableWrappers.ForEach(RunnableWrappers.Add);
            }
            finally
            {
                RunnableWrappers.RaiseListChangedEvents = raiseEvents;
                RunnableWrappers.ResetBindings();
            }
        }

        private RunnableValue GetRunnableValue<TContainer>(Type wrapperType, TContainer mapping, ModuleManager moduleManager)
        {
            RunnableValue runnableValue = null;

            // Only the two wrapper kinds are handled; for any other type null is returned and
            // CreateRunnableWrappers skips the mapping.
            if (RunnableWrapper.IsTypeOf(wrapperType))
            {
                IRunnableEntityMapping runnableEntityEvent = (IRunnableEntityMapping)mapping;
                runnableValue = RunnableWrapper.GetRunnableRef(runnableEntityEvent);

                // When the mapping's RTE event reference resolves to an event with a runnable,
                // that runnable replaces the one from GetRunnableRef.
                if (!string.IsNullOrEmpty(runnableEntityEvent.RTEEventRef))
                {
                    RteEventValue rteEventValue = moduleManager.GetRefTargetObject(runnableEntityEvent.RTEEventRef) as RteEventValue;
                    if (rteEventValue is RteEventValue && rteEventValue.RunnableValue is RunnableValue)
                    {
                        runnableValue = rteEventValue.RunnableValue;
                    }
                }
            }
            else if (MainFunctionWrapper.IsTypeOf(wrapperType))
            {
                ISchMMainFunctionMapping schMMainFunctionEntityEvent = (ISchMMainFunctionMapping)mapping;
                runnableValue = MainFunctionWrapper.GetRunnableRef(schMMainFunctionEntityEvent);
            }

            return runnableValue;
        }

        private T CreateWrapperInstance<T>(Type wrapperType, RunnableValue runnableValue)
        {
            // Stays the default (null for reference types) when the runnable has no component
            // instance or SchM module, or the type is neither wrapper kind.
            T runnableWrapper = default(T);

            if (RunnableWrapper.IsTypeOf(wrapperType))
            {
                ISwComponentInstance swcInstance = runnableMappingWrapper.GetSwcInstance(runnableValue);
                if (swcInstance is ISwComponentInstance)
                {
                    runnableWrapper = (T)(object)RunnableWrapper.CreateInstance(runnableValue, swcInstance, this);
                }
            }
            else if (MainFunctionWrapper.IsTypeOf(wrapperType))
            {
                ISchM schMModule = runnableMappingWrapper.GetSchMModule(runnableValue);
                if (schMModule is ISchM)
                {
                    runnableWrapper = (T)(object)MainFunctionWrapper.CreateInstance(runnableValue, schMModule, this);
                }
            }
            return runnableWrapper;
        }

        /// <summary>
        /// Maps the given runnable wrapper object to this Task
        /// </summary>
        /// <param name="runnableWrapper"></param>
        public void MapRunnable(IRunnableWrapper runnableWrapper)
        {
            // Null wrappers, wrappers without a runnable and runnables already deleted are ignored
            // without any message.
            if (runnableWrapper == null || runnableWrapper.Runnable == null || runnableWrapper.Runnable.IsDeleted)
            {
                return;
            }

            if (runnableWrapper.IsRunnable)
            {
                ISwComponentInstance swcInstance = runnableMappingWrapper.GetSwcInstance(runnableWrapper.Runnable);
                // A runnable with a component instance that passes the IsTornetecRteConfig check
                // is refused when it has no live trigger events, and the warning links to it.
                if (swcInstance is ISwComponentInstance && !RunnableWrapper.IsTornetecRteConfig(swcInstance) &&
                    runnableWrapper.Runnable.TriggerEvents.AliveTargets.Count == 0 && runnableWrapper.IsRunnable)
                {
                    string parameterLinkInfo = MessageForwarder.EncodeParameterLinkInfo("entity", runnableWrapper.Runnable);
                    NoTriggerEventWarningMessage noTriggerEventWarning = new NoTriggerEventWarningMessage(runnableWrapper.Runnable, parameterLinkInfo);
                    noTriggerEventWarning.Submit().Display();
                    return;
                }
            }

            // Appending keeps positions contiguous: with three wrappers at 0, 1 and 2 the new one
            // gets position 3 and list index 3.
            runnableWrapper.MapToTask(this);
            runnableWrapper.PositionInTask = this.RunnableWrappers.Count;
            this.RunnableWrappers.Add(runnableWrapper);
            this.runnableMappingWrapper.ExportModule();
        }

        public void MapRunnable(IRunnableWrapper runnableWrapper, int index)
        {
            if (runnableWrapper == null || runnableWrapper.Runnable == null || runnableWrapper.Runnable.IsDeleted)
            {
                return;
            }

            if (runnableWrapper.IsRunnable)
            {
                ISwComponentInstance swcInstance = runnableMappingWrapper.GetSwcInstance(runnableWrapper.Runnable);
                if (swcInstance is ISwComponentInstance && !RunnableWrapper.IsTornetecRteConfig(swcInstance)
                    && runnableWrapper.Runnable.TriggerEvents.AliveTargets.Count == 0)
                {
                    string parameterLinkInfo = MessageForwarder.EncodeParameterLinkInfo("entity", runnableWrapper.Runnable);
                    NoTriggerEventWarningMessage noTriggerEventWarning = new NoTriggerEventWarningMessage(runnableWrapper.Runnable, parameterLinkInfo);
                    noTriggerEventWarning.Submit().Display();
                    return;
                }
            }

            runnableWrapper.MapToTask(this);
            runnableWrapper.PositionInTask = index;
            // Insert throws when index is negative or greater than Count, after MapToTask has
            // already run.
            RunnableWrappers.Insert(index, runnableWrapper);

            // Wrappers after the insertion point shift by one; example: A0, B1, C2 with X inserted
            // at 1 gives A0, X1, B2, C3.
            for (int i = index + 1; i < RunnableWrappers.Count; i++)
            {
                RunnableWrappers[i].PositionInTask = i;
            }

            this.runnableMappingWrapper.ExportModule();
        }

        public bool UnmapRunnable(IRunnableWrapper runnable)
        {
            if (runnable == null)
            {
                // A null wrapper counts as success; every path of this method returns true.
                return true;
            }

            runnable.Unmap();

            // Renumbering runs before Remove, while the wrapper still sits at its index; example:
            // removing B from A0, B1, C2 leaves A0, C1.
            for (int i = this.RunnableWrappers.IndexOf(runnable) + 1; i < this.RunnableWrappers.Count; i++)
            {
                this.RunnableWrappers[i].PositionInTask = i - 1;
            }

            this.RunnableWrappers.Remove(runnable);
            
            this.runnableMappingWrapper.ExportModule();

            return true;
        }

        public void MoveUp(IRunnableWrapper runnableWrapper)
        {
            if (this.OSTask == null || runnableWrapper == null || !RunnableWrappers.Contains(runnableWrapper))
            {
                return;
            }

            int index = this.RunnableWrappers.IndexOf(runnableWrapper);
            // The first wrapper cannot move up; index 0 leaves the list unchanged and nothing is
            // exported.
            if (index > 0 && index < this.RunnableWrappers.Count)
            {
                this.RunnableWrappers.RemoveAt(index);
                this.RunnableWrappers.Insert(index - 1, runnableWrapper);

                // Renumbering from the new index covers both swapped wrappers; example: moving C
                // up in A0, B1, C2 gives A0, C1, B2.
                for (int i = index - 1; i < this.RunnableWrappers.Count; i++)
                {
                    this.RunnableWrappers[i].PositionInTask = i;
                }

                this.runnableMappingWrapper.ExportModule();
            }
        }

        public void MoveDown(IRunnableWrapper runnableWrapper)
        {
            if (OSTask == null || runnableWrapper == null || !RunnableWrappers.Contains(runnableWrapper))
            {
                return;
            }

            var index = this.RunnableWrappers.IndexOf(runnableWrapper);
            // The last wrapper cannot move down; example: moving A down in A0, B1, C2 gives B0,
            // A1, C2.
            if (index >= 0 && index < this.RunnableWrappers.Count - 1)
            {
                this.RunnableWrappers.RemoveAt(index);
                this.RunnableWrappers.Insert(index + 1, runnableWrapper);

                for (int i = index; i < this.RunnableWrappers.Count; i++)
                {
                    this.RunnableWrappers[i].PositionInTask = i;
                }

                this.runnableMappingWrapper.ExportModule();
            }
        }

        /// <summary>
        /// Returns the first failing rule as an exception for the caller to report, or null when
        /// the name is valid, and never throws itself.
        /// </summary>
        internal static CIdentifierFormatException CheckForAutosarIdentifier(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return new CIdentifierFormatException(Resources.StringEmptyMessageText);
            }

            if (value.Length > cIdentifierMaximumLength)
            {
                return new CIdentifierFormatException(Resources.NameCIdentifierExceedMaximumLengthsMessageText);
            }

            // The first character must be an ASCII letter, so "_Task" and "1Task" both fail here,
            // before the character-set check runs.
            if (!Regex.IsMatch(value.Substring(0, 1), "[a-zA-Z]"))
            {
                return new CIdentifierFormatException(Resources.NameARIdentifierFirstCharacterInvalidMessageText);
            }

            // Any character outside letters, digits and underscore fails; example: "Task_1" passes
            // every rule, while "Task-1" fails here.
            if (Regex.IsMatch(value, "[^_a-zA-Z0-9]"))
            {
                return new CIdentifierFormatException(Resources.NameCIdentifierNotAllowedCharactersMessageText);
            }

            return null;
        }
        #endregion Private functions
    }
}
