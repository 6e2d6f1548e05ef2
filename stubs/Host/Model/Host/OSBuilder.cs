// Stand-in for the host application's OS builder and BSW plug-in manager, written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.CmnEcuConfigBaseServices.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
using torneTec.SystemDesk.Entities.Timing;

namespace torneTec.SystemDesk.Host
{
    /// <summary>
    /// Generates the OS tasks of an ECU configuration from the timing events of its runnables.
    /// </summary>
    public class OSBuilder : IOSBuilder
    {
        /// <summary>
        /// Replaces the OS tasks, the task references of the RTE and SchM mappings and the RTE OS
        /// activations by one task per distinct shortest timing-event cycle (shorter cycles get
        /// higher priorities), maps every timing-triggered runnable there (one RunnableEntityMapping
        /// per trigger event) and exports. Without overwrite, existing tasks are kept untouched.
        /// </summary>
        public void GenerateRunnableSchedule(EcuConfiguration ecuConfiguration, bool overwrite)
        {
            ModuleConfiguration osModule = ecuConfiguration.Modules.FirstOrDefault(m => m.DefinitionReference.EndsWith("/Os", StringComparison.Ordinal));
            ModuleConfiguration rteModule = ecuConfiguration.Modules.FirstOrDefault(m => m.DefinitionReference.EndsWith("/Rte", StringComparison.Ordinal));
            ModuleConfiguration schMModule = ecuConfiguration.Modules.FirstOrDefault(m => m.DefinitionReference.EndsWith("/SchM", StringComparison.Ordinal));
            var manager = new ModuleManager();
            object os = Load(osModule, manager);
            object rte = Load(rteModule, manager);
            object schM = Load(schMModule, manager);
            if (os == null || rte == null)
            {
                Console.WriteLine("OS builder: {0} lacks a usable Os or Rte module; nothing generated.", ecuConfiguration);
                return;
            }

            object tasks = os.GetProperty("OsTask");
            if (!overwrite && ((IEnumerable)tasks).Cast<object>().Any())
            {
                Console.WriteLine("OS builder: {0} already has OS tasks; nothing generated.", ecuConfiguration);
                return;
            }

            object instances = rte.GetProperty("SwComponentInstance");
            object activations = rte.GetType().GetProperty("RteOsInteraction") == null ? null : rte.GetProperty("RteOsInteraction").GetProperty("RteUsedOsActivation");
            object schMMappings = schM == null ? null : schM.GetProperty("SchMMainFunctionMapping");
            RemoveWhere(tasks, t => true);
            RemoveWhere(activations, a => true);
            RemoveWhere(schMMappings, m => !string.IsNullOrEmpty((string)m.GetProperty("SchMMappedToTask")));
            foreach (object instance in (IEnumerable)instances)
            {
                RemoveWhere(instance.GetProperty("RunnableEntityMapping"), m => !string.IsNullOrEmpty((string)m.GetProperty("MappedToTaskRef")));
            }

            var cycles = ecuConfiguration.GetAllRunnables()
                .Where(r => CycleTimes.Shortest(r).HasValue)
                .GroupBy(r => CycleTimes.Shortest(r).Value)
                .OrderBy(g => g.Key).ToList();
            for (int i = 0; i < cycles.Count; i++)
            {
                double cycle = cycles[i].Key;
                object task = tasks.CallMethod("AddNew", "Task_" + (cycle * 1000).ToString("0.###", CultureInfo.InvariantCulture).Replace('.', '_') + "ms");
                task.SetProperty("OsTaskPriority", (long)(cycles.Count - i));
                if (activations != null)
                {
                    object activation = activations.CallMethod("AddNew", ((IModuleContainer)task).GetName());
                    activation.SetProperty("RteActivationOsTaskRef", task.ToString());
                    activation.SetProperty("RteExpectedTickDuration", cycle);
                }

                long position = 0;
                foreach (RunnableValue runnable in cycles[i])
                {
                    Map(instances, runnable, task.ToString(), position++);
                }
            }

            osModule.Export(os);
            rteModule.Export(rte);
            if (schM != null)
            {
                schMModule.Export(schM);
            }
        }

        /// <summary>
        /// Maps each trigger event of the runnable to the task through the RTE instance of its
        /// component (created when missing).
        /// </summary>
        private static void Map(object instances, RunnableValue runnable, string taskReference, long position)
        {
            string component = runnable.Owner.Owner.QualifiedName.FullPath;
            object instance = ((IEnumerable)instances).Cast<object>().FirstOrDefault(i => (string)i.GetProperty("SoftwareComponentInstanceRef") == component
                || (string)i.GetProperty("ServiceComponentPrototypeRef") == component);
            if (instance == null)
            {
                instance = instances.CallMethod("AddNew", runnable.Owner.Owner.Name);
                instance.SetProperty("SoftwareComponentInstanceRef", component);
            }

            object mappings = instance.GetProperty("RunnableEntityMapping");
            foreach (RteEventValue rteEvent in runnable.TriggerEvents.AliveTargets)
            {
                string eventReference = rteEvent.QualifiedName.FullPath;
                object mapping = ((IEnumerable)mappings).Cast<object>().FirstOrDefault(m => (string)m.GetProperty("RTEEventRef") == eventReference)
                    ?? mappings.CallMethod("AddNew", rteEvent.Name);
                mapping.SetProperty("RTEEventRef", eventReference);
                if (mapping.GetType().GetProperty("RunnableRef") != null)
                {
                    mapping.SetProperty("RunnableRef", runnable.QualifiedName.FullPath);
                }

                mapping.SetProperty("MappedToTaskRef", taskReference);
                mapping.SetProperty("PositionInTask", position);
            }
        }

        private static object Load(ModuleConfiguration configuration, ModuleManager manager)
        {
            if (configuration == null)
            {
                return null;
            }

            List<IMessage> messages;
            object module = WrapperGenerator.CreateNewModuleClass(configuration.DefinitionFilename, configuration.DefinitionReference, typeof(IModule), manager, out messages);
            if (module != null)
            {
                configuration.Import(module, true);
            }

            return module;
        }

        private static void RemoveWhere(object containers, Func<object, bool> predicate)
        {
            if (containers != null)
            {
                foreach (object container in ((IEnumerable)containers).Cast<object>().Where(predicate).ToList())
                {
                    containers.CallMethod("Remove", container);
                }
            }
        }
    }

    /// <summary>
    /// Runs the plug-ins of basic-software modules; here it only reports the call.
    /// </summary>
    public class BswPluginManager : IBswPluginManager
    {
        public void RunBswPlugin(ModuleConfiguration moduleConfiguration, string command)
        {
            Console.WriteLine("BSW plug-in: {0} on {1}", command, moduleConfiguration);
        }
    }
}
