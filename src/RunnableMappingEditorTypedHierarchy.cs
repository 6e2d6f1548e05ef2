using System.Linq;
using System.ComponentModel;

using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
using torneTec.CmnEcuConfigBaseServices;

namespace torneTec.SystemDesk.Components
{
    namespace RunnableMappingEditor.Internal
    {
        // typed interface
        internal interface IRunnableMappingEntitiesWrapper
        {
            // typed interface members

            BindingList<IRteTaskWrapper> RteTaskWrappers { get; set; }

            /// <summary>
            /// Runnables and main functions of the ECU configuration, mapped or not, as shown in
            /// the runnable pool.
            /// </summary>
            BindingList<IRunnableWrapper> RunnableWrappers { get; set; }

            IRte RteConfiguration { get; }

            /// <summary>
            /// Creates a task in the ECU configuration and returns its wrapper.
            /// </summary>
            IRteTaskWrapper AddTask();

            /// <summary>
            /// The return value tells whether the task was deleted.
            /// </summary>
            bool DeleteTask(IRteTaskWrapper rteTaskWrapper);

            EcuConfiguration EcuConfiguration { get; }

            // get the SWC instance container matching the runnable value
            ISwComponentInstance GetSwcInstance(RunnableValue runnable);

            // get the SchM module container matching the runnable value
            ISchM GetSchMModule(RunnableValue runnable);

            /// <summary>
            /// Writes the wrapped module data back to the ECU configuration.
            /// </summary>
            void ExportModule();
        }


        // typed interface
        internal interface IRteTaskWrapper
        {
            // typed interface members

            // list of associated runnables
            BindingList<IRunnableWrapper> RunnableWrappers { get; set; }

            /// <summary>
            /// Editable task attributes shown in the task grid; Priority uses the same long type as
            /// OsTaskPriority.
            /// </summary>
            string Name { get; set; }

            double SampleTime { get; set; }

            string TaskType { get; set; }

            string Schedule { get; set; }

            long Priority { get; set; }

            // the osTask task configuration
            IOsTask OSTask { get; }

            /// <summary>
            /// Builds the runnable wrappers of this task from the given mapping containers in their
            /// given order; TWrapper chooses the wrapper type, for runnables or main functions.
            /// </summary>
            void CreateRunnableWrappers<TWrapper, TModuleContainer>
                (IOrderedEnumerable<TModuleContainer> runnableMappings)
                where TWrapper : IRunnableWrapper
                where TModuleContainer : IModuleContainer;

            // sort the runnable list by the order within the OSEK task
            void SortRunnableWrappers();

            // map runnableWrapper to this task
            void MapRunnable(IRunnableWrapper runnableWrapper);

            // map runnableWrapper to the specified location/index in the task
            void MapRunnable(IRunnableWrapper runnableWrapper, int index);

            // unmap runnableWrapper from this task
            bool UnmapRunnable(IRunnableWrapper runnable);

            // move the selected runnable wrapper up in the task
            void MoveUp(IRunnableWrapper runnableWrapper);

            // move the selected runnable wrapper down in the task
            void MoveDown(IRunnableWrapper runnableWrapper);
        }

        // typed interface
        internal interface IRunnableWrapper
        {
            // typed interface members

            // the name of the wrapped runnable
            string Name { get; }

            // the category of the wrapped runnable
            string Category { get; }

            // the concatenated string of runnable triggers
            string TriggerEvents { get; }

            // the sample time of the runnables trigger using a periodic task
            string SampleTime { get; }

            // the name of the task assigned to
            string TaskName { get; }

            // the tooltip for the runnable (data tips display this value)
            string RunnableTooltip { get; }

            // true if the runnable is assigned to a task
            bool IsMapped { get; }

            // the corresponding OS task
            IRteTaskWrapper RteTaskWrapper { get; set; }

            // the corresponding runnable SWC value
            RunnableValue Runnable { get; set; }

            /// <summary>
            /// Position of the runnable or main function inside its task; this is the order that
            /// SortRunnableWrappers and MoveUp/MoveDown work on.
            /// </summary>
            long PositionInTask { get; set; }

            // returns true if this wrapped module container is a runnable
            bool IsRunnable { get; }

            // returns true if this wrapped module container is a MainFunction
            bool IsMainFunction { get; }

            // true if the runnable has trigger events
            bool HasTriggerEvents { get; }

            // update the internal trigger string from the current trigger events
            void UpdateTriggerEvents();

            // add a runnable mapping (RunnableEntityMapping) to ecu configuration model
            void AddRunnableMapping(IModuleContainer mapping);

            // map this rwWrapper to taskWrapper
            void MapToTask(IRteTaskWrapper taskWrapper);

            // unmap this runnable wrapper from the task
            void UnmapFromTask();

            // unmap this runnable wrapper from the task
            void Unmap();

            /// <summary>
            /// Declared here so that wrappers can be compared by value in lists and lookups.
            /// </summary>
            bool Equals(object obj);

            int GetHashCode();
        }


        // typed interface
        public interface IOsTask : IModuleContainer
        {
            // typed interface members
            [Description("The priority of a task is defined by the value of this attribute. This value has to be understood as a relative value, i.e. the values show only the relative ordering of the tasks.\r\n\r\nOSEK OS defines the lowest priority as zero (0); larger values correspond to higher priorities.")]
            long OsTaskPriority{get; set; }

            /// <summary>
            /// With NON the task cannot be preempted and may not hold internal resources.
            /// </summary>
            [Description("The OsTaskSchedule attribute defines the preemptability of the task.\r\n\r\nIf this attribute is set to NON, no internal resources may be assigned to this task.")]
            EnumOsTaskSchedule OsTaskSchedule{get; set; }

        }

        // typed interface
        public interface ISchMMainFunctionMapping : IModuleContainer
        {
            // typed interface members
            [Description("The parameter depicts the specific Position of the MainFunction within the OS Task.\r\n\r\n                                Note: The dependencies between the main processing functions mapped to the same task have been resolved by the configuration (process) beforehand. The result of this resolution is the order of the main processing functions within this task.")]
            long SchMPositionInTask{get; set; }

            /// <summary>
            /// Main function mapping: reference, target task and position together place one main
            /// function inside one task.
            /// </summary>
            [Description("The parameter depicts the reference to the MainFunction.")]
            string SchMMainFunctionRef{get; set; }

            [Description("The parameter depicts the reference to the OS Task the MainFunction is mapped to.\r\n\r\n                                Note: The AUTOSAR OS Task has already been available and is configured. Therefore, the configuration attributes of the task do not need to mention again.")]
            string SchMMappedToTask{get; set; }

        }

        // typed interface
        public interface IRunnableEntityMapping : IModuleContainer
        {
            // typed interface members
            [Description("Activation offset in seconds.")]
            double? ActivationOffset{get; set; }

            /// <summary>
            /// Nullable; a mapping without a task, run in the caller's context, gives no position.
            /// </summary>
            [Description("Each RunnableEntities mapped to an OsTask has a specific position within the task execution.\r\n                          For periodic activation this is the order of execution.\r\nFor event driver activation this is the order of evaluation which actual RunnableEntity has to be executed.")]
            long? PositionInTask{get; set; }

            [Description("Reference to the description of the RTEEvent which is pointing to the RunnableEntity being mapped. This allows a fine grained mapping of RunnableEntites based on the activating RTEEvent.")]
            string RTEEventRef{get; set; }

            /// <summary>
            /// Null or missing means the runnable runs in the caller's context and not in an OS
            /// task.
            /// </summary>
            [Description("Reference to the OsTask the RunnableEntity is mapped to.\r\nIf no reference to the OsTask is specified the RunnableEntity is executed in the context of the caller.")]
            string MappedToTaskRef{get; set; }

            [Description("If an OsEvent is used to activate the RunnableEntity it shall be referenced here.")]
            string UsedOsEventRef{get; set; }

        }

        // typed interface
        public interface ISwComponentInstance : IModuleContainer
        {
            // typed interface members
            [Description("The Implementation which is assiged to the ComponentPrototype.")]
            string ImplementationRef{get; set; }

            /// <summary>
            /// At most one of ServiceComponentPrototypeRef and SoftwareComponentInstanceRef may be
            /// set on an instance.
            /// </summary>
            [Description("Reference to the ServiceComponentPrototype representing an particular service on this ECU.\r\n\r\nIf ServiceComponentPrototypeRef is specified there shall not be the SoftwareComponentInstanceRef specified.")]
            string ServiceComponentPrototypeRef{get; set; }

            [Description("Reference to a SW-Component ComponentPrototype.\r\n\r\n\r\n                      If SoftwareComponentInstanceRef is specified there shall not be the ServiceComponentPrototypeRef specified.\r\n\r\n                      Semantic Constraint:\r\nOnly ComponentPrototypes which have an AtomicSoftwareComponentType as <<isOfType>> shall be referenced here.")]
            string SoftwareComponentInstanceRef { get; set; }

            [Description("Maps a RunnableEntity onto one OS Task based on the activating RTEEvent.\r\nEven if a RunnableEntity is executed in the caller's context this RunnableEntityMapping shall be specified, but no MappedToTask and PositionInTask elements given.")]
            IContainers<IRunnableEntityMapping> RunnableEntityMapping { get; }
        }


        // typed interface
        public interface IOs : IModule
        {
            // typed interface members
            [Description("This container represents an OSEK task.")]
            IContainers<IOsTask> OsTask { get; }

        }

        // typed interface
        public interface ISchM : IModule
        {
            // typed interface members
            [Description("Maps a MainFunction onto one OS Task.")]
            IContainers<ISchMMainFunctionMapping> SchMMainFunctionMapping { get; }

        }


        // typed interface
        public interface IRte : IModule
        {
            // typed interface members
            [Description("Representation of one SW-Component instance located on the to be configured ECU. All subcontainer configuration aspects are in relation to this SW-Component instance.\r\n\r\nThe SwComponentInstance can be either an ApplicationSoftwareComponenInstance or a ServiceComponentInstance.")]
            IContainers<ISwComponentInstance> SwComponentInstance { get; }

        }

        // enumeration: EnumOsTaskSchedule
        [Description("The OsTaskSchedule attribute defines the preemptability of the task.\r\n\r\nIf this attribute is set to NON, no internal resources may be assigned to this task.")]
        public enum EnumOsTaskSchedule : int
        {
            /// <summary>
            /// FULL allows preemption; NON forbids preemption and internal resources.
            /// </summary>
            FULL,
            NON
        }
    }

}
