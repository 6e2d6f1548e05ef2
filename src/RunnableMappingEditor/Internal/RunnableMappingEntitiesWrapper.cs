using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

using torneTec.CmnEcuConfigBaseServices;
using SE = torneTec.SystemDesk.Entities.SoftwareSystems;
using SIB = torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
using SS = torneTec.SystemDesk.Entities.EntityFoundation.Core;
using SS_ECU = torneTec.SystemDesk.Entities.EcuConfigurations;
using SWC = torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;
using IF = torneTec.SystemDesk.Entities.SoftwareSystems.PortInterface;
using torneTec.SystemDesk.Libraries.EcuConfigurationServices.WrapperEntityImportExport;
using torneTec.CmnEcuConfigBaseServices.Messages;
using torneTec.SystemDesk.Libraries.DialogManager.Models;

namespace torneTec.SystemDesk.Components.RunnableMappingEditor.Internal
{
    /// <summary>
    /// The RunnableMappingEntitiesWrapper class is used to instantiate the control adapter classes.
    /// </summary>
    /// <seealso cref="torneTec.SystemDesk.Components.RunnableMappingEditor.Internal.IRunnableMappingEntitiesWrapper" />
    internal class RunnableMappingEntitiesWrapper : IRunnableMappingEntitiesWrapper
    {
        /// <summary>
        /// The editor part.
        /// </summary>
        private readonly RunnableMappingEditorPart part;

        #region Properties

        /// <summary>
        /// Gets or sets the rte task wrappers.
        /// </summary>
        /// <value>
        /// The rte task wrappers.
        /// </value>
        public BindingList<IRteTaskWrapper> RteTaskWrappers { get; set; }

        /// <summary>
        /// Gets or sets the runnable wrappers.
        /// </summary>
        /// <value>
        /// The runnable wrappers.
        /// </value>
        public BindingList<IRunnableWrapper> RunnableWrappers { get; set; }

        /// <summary>
        /// Gets the ecu configuration.
        /// </summary>
        /// <value>
        /// The ecu configuration.
        /// </value>
        public SS_ECU.EcuConfiguration EcuConfiguration
        {
            get { return ecuConfiguration; }
        }

        private readonly SS_ECU.EcuConfiguration ecuConfiguration;

        /// <summary>
        /// Gets the rte configuration.
        /// </summary>
        /// <value>
        /// The rte configuration.
        /// </value>
        public IRte RteConfiguration
        {
            get { return rteConfiguration; }
        }

        /// <summary>
        /// Gets the rte module configuration.
        /// </summary>
        /// <value>
        /// The rte module configuration.
        /// </value>
        public SS_ECU.ModuleConfiguration RteModuleConfiguration
        {
            get { return rteModule; }
        }

        /// <summary>
        /// Gets the OS configuration.
        /// </summary>
        /// <value>
        /// The OS configuration.
        /// </value>
        public IOs OSConfiguration
        {
            get { return osConfiguration; }
        }

        /// <summary>
        /// Gets the os module configuration.
        /// </summary>
        /// <value>
        /// The os module configuration.
        /// </value>
        public SS_ECU.ModuleConfiguration OSModuleConfiguration
        {
            get { return osModule; }
        }

        /// <summary>
        /// Gets the sch configuration.
        /// </summary>
        /// <value>
        /// The sch configuration.
        /// </value>
        public ISchM SchMConfiguration { get; private set; }

        /// <summary>
        /// Gets the SchM module configuration.
        /// </summary>
        /// <value>
        /// The SchM module configuration.
        /// </value>
        public SS_ECU.ModuleConfiguration SchMModuleConfiguration
        {
            get { return schMModule; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is the Tornetec Rte.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is the Tornetec Rte; otherwise, <c>false</c>.
        /// </value>
        public bool IsTornetecRteConfiguration
        {
            get { return isTornetecRteConfiguration; }
        }

        /// <summary>
        /// Gets all runnables from the ecu configuration.
        /// </summary>
        public List<SIB.RunnableValue> EcuConfigurationAllRunnables
        {
            get
            {
                if (ecuConfiguration == null)
                {
                    return new List<SIB.RunnableValue>();
                }
                return ecuConfiguration.GetAllRunnables();
            }
        }

        #endregion

        private readonly ModuleManager moduleManager;

        /// <summary>
        /// The module configuration of the rte module
        /// </summary>
        private SS_ECU.ModuleConfiguration rteModule;

        /// <summary>
        /// The module configuration of the os module
        /// </summary>
        private SS_ECU.ModuleConfiguration osModule;

        /// <summary>
        /// The module configuration of the schm module
        /// </summary>
        private SS_ECU.ModuleConfiguration schMModule;

        /// <summary>
        /// The Rte module wrapper
        /// </summary>
        private IRte rteConfiguration;

        /// <summary>
        /// The Os module wrapper.
        /// </summary>
        private IOs osConfiguration;

        /// <summary>
        /// Is the Rte configuration changed
        /// </summary>
        private bool isRteConfigurationModified;

        /// <summary>
        /// Is the Os configuration changed
        /// </summary>
        private bool isOsConfigurationModified;

        /// <summary>
        /// Is schm configuration changed
        /// </summary>
        private bool isSchMConfigurationModified;

        /// <summary>
        /// Is the Rte module configuration the Tornetec Rte.
        /// </summary>
        private bool isTornetecRteConfiguration;

        /// <summary>
        /// Initializes a new instance of the <see cref="RunnableMappingEntitiesWrapper"/> class.
        /// </summary>
        /// <param name="part">RunnableMappingEditorPart part</param>
        /// <param name="ecuConfiguration">The ECU configuration.</param>
        internal RunnableMappingEntitiesWrapper(RunnableMappingEditorPart part, SS_ECU.EcuConfiguration ecuConfiguration)
        {
            this.part = part;
            this.ecuConfiguration = ecuConfiguration;

            RteTaskWrappers = new BindingList<IRteTaskWrapper>();
            RunnableWrappers = new BindingList<IRunnableWrapper>();
            moduleManager = new ModuleManager();
            // Modules are chosen by the last characters of their definition reference, and the
            // first match wins when several end the same way; a module whose reference merely ends
            // in one of these names is also picked up.
            rteModule = ecuConfiguration.Modules.FirstOrDefault(p => p.DefinitionReference.EndsWith("Rte"));
            osModule = ecuConfiguration.Modules.FirstOrDefault(p => p.DefinitionReference.EndsWith("Os"));
            schMModule = ecuConfiguration.Modules.FirstOrDefault(p => p.DefinitionReference.EndsWith("SchM"));

            if (rteModule != null)
            {
                // The match is exact and culture-invariant, so any other definition path ending in
                // "Rte" counts as a different RTE even though it was picked up as the Rte module
                // above.
                isTornetecRteConfiguration = "/torneTec/Rte".Equals(rteModule.DefinitionReference, StringComparison.InvariantCulture);

                // To handle the MICROSAR Configuration with MICROSAR_4.0 version module
                part.RpBswPluginManager.RunBswPlugin(rteModule, "Update Rte Configuration");
            }

            // Create the Rte configuration Wrapper
            rteConfiguration = CreateEcuConfigurationWrapper<IRte>(rteModule, moduleManager);
            // A wrapper is null when its module is missing or the wrapper could not be generated;
            // every later use of the three configurations checks for this.
            if (rteConfiguration != null)
            {
                // The modified flags are what ExportModule relies on to decide which modules to
                // write back, so every wrapper that exists must be hooked here.
                rteConfiguration.ModuleChanged += (sender, args) =>
                    {
                        isRteConfigurationModified = true;
                    };
            }

            // Create the OS configuration Wrapper
            osConfiguration = CreateEcuConfigurationWrapper<IOs>(osModule, moduleManager);
            if (osConfiguration != null)
            {
                osConfiguration.ModuleChanged += (sender, args) =>
                    {
                        isOsConfigurationModified = true;
                    };
            }

            // Create the Sch-M configuration Wrapper
            SchMConfiguration = CreateEcuConfigurationWrapper<ISchM>(schMModule, moduleManager);
            if (SchMConfiguration != null)
            {
                SchMConfiguration.ModuleChanged += (sender, args) =>
                    {
                        isSchMConfigurationModified = true;
                    };
            }
        }

        /// <summary>
        /// Parent method to update runnable and schm mapping from ECU configuration.
        /// </summary>
        internal void UpdateRunnableMappingEntities()
        {
            // OS tasks must exist as wrappers first, because both mapping passes look up their
            // task by name among RteTaskWrappers.
            AddOsTasks();
            AddRemoveMappedRunnables();

            // Add Remove SchM Mapped Runnables
            AddRemoveMappedSchMRunnables();

            foreach (IRteTaskWrapper taskWrapper in RteTaskWrappers)
            {
                // First Sort RTE Task Wrappers for RTE Configuration order
                taskWrapper.SortRunnableWrappers();
            }

            // Update the RTE Task Runnable Wrappers
            UpdateRteTaskRunnableWrappers();

            // Add runnables that are not mapped to any task
            AddUnmapedRunnable();

            // Remove the runnable which unmapped from the ECU Configuration.
            RemoveUnmapRunnable();
        }

        /// <summary>
        /// Adds the os tasks.
        /// </summary>
        private void AddOsTasks()
        {
            if (osConfiguration != null)
            {
                foreach (IOsTask osTask in osConfiguration.OsTask)
                {
                    // Tasks are compared by their text, so a task already shown is not added twice
                    // on later updates.
                    if (RteTaskWrappers.FirstOrDefault(t => t.OSTask.ToString() == osTask.ToString()) == null)
                    {
                        IRteTaskWrapper rteTaskWrapper = new RteTaskWrapper(osTask, this);
                        RteTaskWrappers.Add(rteTaskWrapper);
                    }
                }
            }
        }

        /// <summary>
        /// Add the Runnables that are not mapped to any task.
        /// </summary>
        private void AddUnmapedRunnable()
        {
            List<SIB.RunnableValue> ecuRunnableValues = EcuConfigurationAllRunnables;

            // Find the Runnables which are not mapped to any task
            var unmappedRunnables = (from ecuRunnableValue in ecuRunnableValues
                                     let hasRunnable = RunnableWrappers.Count > 0 && RunnableWrappers.Select(t => t.Runnable).Any(t => t == ecuRunnableValue)
                                     where !hasRunnable
                                     select ecuRunnableValue).ToList();

            AddRunnables(unmappedRunnables);
        }

        /// <summary>
        /// Adds the runnables.
        /// </summary>
        /// <param name="runnables">The runnables.</param>
        /// <param name="rteTaskWrapper">The RTE task wrapper.</param>
        private void AddRunnables(List<SIB.RunnableValue> runnables, IRteTaskWrapper rteTaskWrapper = null)
        {
            IRunnableWrapper runnableWrapper;

            foreach (var runnable in runnables)
            {
                runnableWrapper = null;
                // Runnables with live trigger events become RunnableWrappers bound to their
                // component instance; those without any are treated as main functions of the SchM.
                if (runnable.TriggerEvents.AliveTargets.Any())
                {
                    var swcInstance = GetSwcInstance(runnable);
                    runnableWrapper = new RunnableWrapper(runnable, swcInstance);
                    RunnableWrappers.Add(runnableWrapper);
                }
                else
                {
                    runnableWrapper = new MainFunctionWrapper(runnable, SchMConfiguration);
                    RunnableWrappers.Add(runnableWrapper);
                }

                if (rteTaskWrapper != null)
                {
                    runnableWrapper.MapToTask(rteTaskWrapper);
                    // MapToTask may already have put the wrapper into the task's list, so it is
                    // added only when it is not there yet.
                    if (!rteTaskWrapper.RunnableWrappers.Contains(runnableWrapper))
                    {
                        rteTaskWrapper.RunnableWrappers.Add(runnableWrapper);
                    }                    
                }
            }
        }

        /// <summary>
        /// Removes the Runnable which are no longer mapped to any task.
        /// </summary>
        private void RemoveUnmapRunnable()
        {
            // Remove the runnable which unmapped from the ECU Configuration.
            List<SIB.RunnableValue> ecuRunnableValues = EcuConfigurationAllRunnables;

            // Wrappers whose runnable is gone from the ECU configuration are removed from the flat
            // list; task lists were already cleaned in the mapping passes.
            var runnables = (from runnableValue in RunnableWrappers.Select(t => t.Runnable)
                             let hasRunnable = ecuRunnableValues.Any(t => t == runnableValue)
                             where !hasRunnable
                             select runnableValue).ToList();

            foreach (var runnable in runnables)
            {
                var runnableWrapper = RunnableWrappers.FirstOrDefault(t => t.Runnable == runnable);
                if (runnableWrapper != null)
                {
                    RunnableWrappers.Remove(runnableWrapper);
                }
            }
        }

        /// <summary>
        /// Add/Remove Runnables.
        /// </summary>
        private void AddRemoveMappedRunnables()
        {
            // Add Remove Mapped Runnables
            if (rteConfiguration != null)
            {
                var configRunnableMappings = rteConfiguration.SwComponentInstance.SelectMany(p => p.RunnableEntityMapping).ToLookup(p => p.MappedToTaskRef);
                List<SIB.RunnableValue> ecuRunnableValues = EcuConfigurationAllRunnables;
                foreach (var taskGroup in configRunnableMappings)
                {
                    // Tasks are matched by the text of the OS task, so a mapping whose task
                    // reference names no listed task is skipped.
                    IRteTaskWrapper rteTaskWrapper = RteTaskWrappers.FirstOrDefault(p => p.OSTask.ToString() == taskGroup.Key);
                    if (rteTaskWrapper != null)
                    {
                        // These wrappers are runnables whose trigger events have gone, so they now
                        // belong in a MainFunctionWrapper; they are rebuilt with the right type
                        // and the old ones are dropped below.
                        var mappedRunnables = rteTaskWrapper.RunnableWrappers.Where(t => t.IsRunnable && !t.HasTriggerEvents).ToList();

                        // Change the Wrapper with avoliable wrapper with new type Sample - MainFunctionWrapper to RunnableWrapper
                        ChangeRunnableWrappers(mappedRunnables, rteTaskWrapper);

                        // Remove the unmapped Items
                        List<IRunnableWrapper> unmapRunnables = rteTaskWrapper.RunnableWrappers.Where(t => !ecuRunnableValues.Contains(t.Runnable)).ToList();

                        // The wrappers of the old type are removed together with the runnables
                        // that no longer exist in the ECU configuration, after the replacements
                        // were already added.
                        unmapRunnables.AddRange(mappedRunnables);

                        foreach (var runnableWrapper in unmapRunnables)
                        {
                            rteTaskWrapper.RunnableWrappers.Remove(runnableWrapper);
                            this.RunnableWrappers.Remove(runnableWrapper);
                        }

                        // The mappings are ordered by PositionInTask, so the task keeps the
                        // order stored in the RTE configuration.
                        rteTaskWrapper.CreateRunnableWrappers<RunnableWrapper, IRunnableEntityMapping>(taskGroup.OrderBy(p => p.PositionInTask));
                    }
                }
            }
        }

        /// <summary>
        /// Add/Remove the mapped SchM Runnables.
        /// </summary>
        private void AddRemoveMappedSchMRunnables()
        {
            // Add Remove Mapped SchM Runnables
            if (SchMConfiguration != null)
            {
                var schMMappings = SchMConfiguration.SchMMainFunctionMapping.ToLookup(p => p.SchMMappedToTask);

                // Update the Runnables with PositionInTask and Task ref
                List<SIB.RunnableValue> ecuRunnableValues = EcuConfigurationAllRunnables;
                foreach (var taskGroup in schMMappings)
                {
                    IRteTaskWrapper rteTaskWrapper = RteTaskWrappers.FirstOrDefault(t => string.Compare(t.OSTask.ToString(), taskGroup.Key) == 0);
                    if (rteTaskWrapper != null)
                    {
                        // This mirrors the RTE pass: main functions that now have trigger events
                        // are turned into RunnableWrappers.
                        var mappedRunnables = rteTaskWrapper.RunnableWrappers.Where(t => t.IsMainFunction && t.HasTriggerEvents).ToList();

                        // Change the Wrapper with avoliable wrapper with new type Sample - RunnableWrapper to MainFunctionWrapper
                        ChangeRunnableWrappers(mappedRunnables, rteTaskWrapper);
                        
                        // Remove the unmapped Items
                        List<IRunnableWrapper> unmapRunnables = rteTaskWrapper.RunnableWrappers.Where(t => !ecuRunnableValues.Contains(t.Runnable)).ToList();

                        unmapRunnables.AddRange(mappedRunnables);

                        foreach (var runnableWrapper in unmapRunnables)
                        {
                            rteTaskWrapper.RunnableWrappers.Remove(runnableWrapper);
                            this.RunnableWrappers.Remove(runnableWrapper);
                        }

                        // The SchM mappings are ordered by SchMPositionInTask in the same way.
                        rteTaskWrapper.CreateRunnableWrappers<MainFunctionWrapper, ISchMMainFunctionMapping>(taskGroup.OrderBy(p => p.SchMPositionInTask));
                    }
                }
            }
        }

        /// <summary>
        /// Changes the runnable wrapper.
        /// </summary>
        /// <param name="runnableWrappers">The runnable wrappers.</param>
        /// <param name="rteTaskWrapper">The RTE task wrapper.</param>
        private void ChangeRunnableWrappers(List<IRunnableWrapper> runnableWrappers, IRteTaskWrapper rteTaskWrapper)
        {
              if (runnableWrappers.Any())
              {
                // Create the wrappers with the type matching the runnables
                this.AddRunnables(runnableWrappers.Select(t => t.Runnable).ToList(), rteTaskWrapper);
              }
        }

        /// <summary>
        /// Updates the Rte task runnable wrappers.
        /// </summary>
        private void UpdateRteTaskRunnableWrappers()
        {
            var runnableWrappers = RteTaskWrappers.SelectMany(t => t.RunnableWrappers);
            foreach (var runnableWrapper in runnableWrappers)
            {
                runnableWrapper.UpdateTriggerEvents();
                if (!RunnableWrappers.Contains(runnableWrapper))
                {
                    RunnableWrappers.Add(runnableWrapper);
                }
            }
        }

        /// <summary>
        /// Add the Task to the Configuration.
        /// </summary>
        /// <returns>The New Task.</returns>
        public IRteTaskWrapper AddTask()
        {
            if (ecuConfiguration == null || ecuConfiguration.IsDeleted)
            {
                return null;
            }

            if (osConfiguration == null)
            {
                return null;
            }
            
            // A new OS task is created in the OS configuration; the export writes it back only if
            // that addition raised ModuleChanged.
            IRteTaskWrapper rteTaskWrapper = new RteTaskWrapper(osConfiguration.OsTask.AddNew(), this);
            RteTaskWrappers.Add(rteTaskWrapper);
            ExportModule();
            return rteTaskWrapper;
        }

        /// <summary>
        /// Delete Task.
        /// </summary>
        /// <param name="rteTaskWrapper">The Runnable Wrapper.</param>
        /// <returns>True if deleted.</returns>
        public bool DeleteTask(IRteTaskWrapper rteTaskWrapper)
        {
            if (ecuConfiguration == null || ecuConfiguration.IsDeleted)
            {
                return false;
            }

            if (osConfiguration == null)
            {
                return false;
            }

            RteTaskWrappers.Remove(rteTaskWrapper);
            // The runnables of the deleted task are unmapped but stay in the flat list, so they
            // show up as unassigned.
            foreach (IRunnableWrapper runnableWrapper in rteTaskWrapper.RunnableWrappers)
            {
                runnableWrapper.UnmapFromTask();
            }

            string taskName = rteTaskWrapper.OSTask.ToString();
            // The RTE wrapper type is generated from the module definition, so the OS activation
            // list is reached by reflection and skipped when the property does not exist.
            PropertyInfo rteOsInteraction = rteConfiguration == null ? null : rteConfiguration.GetType().GetProperty("RteOsInteraction");
            if (rteOsInteraction != null)
            {
                object rteOs = rteOsInteraction.GetValue(rteConfiguration, null);
                var rteActivationList = Reflector.GetProperty(rteOs, "RteUsedOsActivation");
                object removal = null;
                foreach (var act in (IEnumerable)rteActivationList)
                {
                    // Only the last activation that refers to this task is removed; if several
                    // refer to it, the others remain.
                    if (taskName == (string)Reflector.GetProperty(act, "RteActivationOsTaskRef"))
                    {
                        removal = act;
                    }
                }

                if (removal != null)
                {
                    Reflector.CallMethod(rteActivationList, "Remove", removal);
                }
            }

            // The OS task is removed after the lookups above, since its name was read from it
            // first.
            osConfiguration.OsTask.Remove(rteTaskWrapper.OSTask);

            ExportModule();
            return true;
        }

        /// <summary>
        /// Get Sw Component Instance
        /// </summary>
        /// <param name="runnable">the runnable </param>
        /// <returns>Sw Component Instance</returns>
        public ISwComponentInstance GetSwcInstance(SIB.RunnableValue runnable)
        {
            // The runnable's owner's owner must be an atomic software component; otherwise no
            // instance is returned.
            SWC.AtomicSoftwareComponentValue swc = runnable.Owner.Owner as SWC.AtomicSoftwareComponentValue;
            if (rteConfiguration != null && swc != null)
            {
                // An instance matches either by its component instance reference or by its service
                // component prototype reference; the first match wins.
                var swcInstance = rteConfiguration.SwComponentInstance.FirstOrDefault(p => p.SoftwareComponentInstanceRef == swc.QualifiedName || p.ServiceComponentPrototypeRef == swc.QualifiedName);
                return swcInstance;
            }
            return null;
        }

        /// <summary>
        /// Get the Schm Module.
        /// </summary>
        /// <param name="runnable">the runnable value</param>
        /// <returns>SchM module</returns>
        public ISchM GetSchMModule(SIB.RunnableValue runnable)
        {
            // SchMConfiguration is not checked for null here, so callers must only use this when a
            // SchM module exists.
            bool hasRunnable = SchMConfiguration.SchMMainFunctionMapping.Any(t => string.Compare(t.SchMMainFunctionRef, runnable.QualifiedName) == 0);
            if (hasRunnable)
            {
                return SchMConfiguration;
            }
            return null;
        }

        /// <summary>
        /// Exports the module.
        /// </summary>
        public void ExportModule()
        {
            // The static flag is raised while modules are written back, so the control can skip
            // reloading from its own export; it is reset only on the normal path, so an exception
            // from Export leaves it set.
            RunnableMappingEditorControl.AvoidRefresh = true;

            // Only modules whose ModuleChanged event fired since the last export are written, and
            // each flag is cleared right after its own export, so a failure in a later module
            // still leaves earlier ones marked as done.
            if (isOsConfigurationModified)
            {
                osModule.Export(osConfiguration);
                isOsConfigurationModified = false;
            }

            if (isRteConfigurationModified)
            {
                rteModule.Export(rteConfiguration);
                isRteConfigurationModified = false;
            }

            if (isSchMConfigurationModified)
            {
                schMModule.Export(SchMConfiguration);
                isSchMConfigurationModified = false;
            }

            RunnableMappingEditorControl.AvoidRefresh = false;
        }

        /// <summary>
        /// Creates the ecu configuration wrapper.
        /// </summary>
        /// <typeparam name="T">Module Configuration Type.</typeparam>
        /// <param name="moduleConfiguration">The module configuration.</param>
        /// <param name="moduleManager">The module manager.</param>
        /// <returns>Creates the module configuration wrapper.</returns>
        private static T CreateEcuConfigurationWrapper<T>(SS_ECU.ModuleConfiguration moduleConfiguration, ModuleManager moduleManager) where T : class, IModule
        {
            if (moduleConfiguration != null)
            {
                List<IMessage> list;
                var moduleInstance = WrapperGenerator.CreateNewModuleClass(moduleConfiguration.DefinitionFilename, moduleConfiguration.DefinitionReference, typeof(T), moduleManager, out list) as T;
                // Messages from wrapper generation are submitted even when no wrapper could be
                // created.
                if (list.Count > 0)
                {
                    foreach (var message in list)
                    {
                        message.ToRawMessage().Submit();
                    }
                }

                if (moduleInstance != null)
                {
                    var importResult = moduleConfiguration.Import(moduleInstance, true);

                    // Import messages are only reported when the import found an entity to read.
                    if (importResult != EnumImportExportResult.NoEntity)
                    {
                        var module = moduleInstance as Module;
                        if (module != null)
                        {
                            foreach (var msg in module.ImportExportResult.Messages)
                            {
                                msg.ToRawMessage().Submit();
                            }
                        }
                    }
                }

                // The wrapper is returned even when the import reported problems, so the editor
                // works on whatever was imported.
                return moduleInstance;
            }

            return default(T);
        }
    }
}
