/*
 * Tests the mapping operations of the runnable mapping editor on the Mapping test project, without
 * any window. Each test loads a fresh project and changes tasks or mappings through an entities
 * wrapper built by Load. It then checks the outcome through a second wrapper on the same
 * configuration, so only what was written back to the configuration is seen. Warnings are counted
 * by message type in RawMessage.Submitted. Schedule generation is driven directly through
 * OSBuilder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.Components.RunnableMappingEditor.Internal;
using torneTec.SystemDesk.Components.RunnableMappingEditor.Messages;
using torneTec.SystemDesk.Components.RunnableMappingEditor.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities;
using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
using torneTec.SystemDesk.Host;
using Xunit;

// The tests share the host's static state (current project, submitted messages, display hook).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace torneTec.SystemDesk.Components.Tests
{
    /// <summary>
    /// The mapping jobs through the editor's entities wrapper, as the editor control
    /// creates it, on tests/Data/Mapping.xml; persistence is checked by a new wrapper on the same
    /// configuration.
    /// </summary>
    public class MappingTests
    {
        /// <summary>
        /// xUnit creates a new instance per test, so every test starts from a freshly loaded
        /// project.
        /// </summary>
        private readonly Project project;
        private readonly EcuConfiguration configuration;

        public MappingTests()
        {
            RawMessage.DisplayHook = model => DialogResultCode.OK;
            // Emptied per test so the message counts asserted below cover only the current test.
            RawMessage.Submitted.Clear();
            project = Project.Load(Path.Combine(Path.GetDirectoryName(typeof(MappingTests).Assembly.Location), "Data", "Mapping.xml"));
            // The default configuration Load uses when no argument is given.
            configuration = Configuration("Cfg");
        }

        [Fact]
        public void LoadShowsTasksRunnablesAndSampleTimes()
        {
            RunnableMappingEntitiesWrapper wrapper = Load();

            Assert.Equal(new[] { "Task_A", "Task_B" }, wrapper.RteTaskWrappers.Select(t => t.Name));
            IRteTaskWrapper taskA = Task(wrapper, "Task_A");
            // A task lists its runnables by position, and a main function such as Main1 can sit
            // among them.
            Assert.Equal(new[] { "R10a", "Main1", "R10b" }, Names(taskA));
            Assert.True(Runnable(wrapper, "Main1").IsMainFunction);
            Assert.Equal(new[] { "R100" }, Names(Task(wrapper, "Task_B")));
            Assert.Equal("Task_A", Runnable(wrapper, "R10a").TaskName);
            Assert.Equal(2, taskA.Priority);
            Assert.Equal("NON", Task(wrapper, "Task_B").Schedule);
            Assert.Equal(0.01, taskA.SampleTime);
            Assert.Equal("BASIC", taskA.TaskType);

            IRunnableWrapper r5 = Runnable(wrapper, "R5");
            Assert.False(r5.IsMapped);
            // R5 is unmapped; its two trigger events are joined by a comma and a space. Its sample
            // time text uses ToString without a culture, so the expected text follows the current
            // culture too.
            Assert.Equal("TE_R5_5ms, TE_R5_20ms", r5.TriggerEvents);
            Assert.Equal(0.005.ToString(), r5.SampleTime);
            // A runnable without a sample time, such as RData or the unmapped main function Main2,
            // shows "-1".
            Assert.Equal("-1", Runnable(wrapper, "RData").SampleTime);
            IRunnableWrapper main2 = Runnable(wrapper, "Main2");
            Assert.True(main2.IsMainFunction && !main2.IsMapped);
            Assert.Equal("-1", main2.SampleTime);
        }

        [Fact]
        public void LoadSkipsMappingsWithoutInstanceAndKeepsMainFunctionsBesideDroppedRunnables()
        {
            // In StaleCfg, task T loads only R10a and Main1 and Main2 stays unmapped; per the test
            // name, mappings without an RTE instance are skipped while main functions are kept.
            RunnableMappingEntitiesWrapper wrapper = Load(Configuration("StaleCfg"));

            Assert.Equal(new[] { "R10a", "Main1" }, Names(Task(wrapper, "T")));
            Assert.False(Runnable(wrapper, "Main2").IsMapped);
        }

        [Fact]
        public void AddTaskCreatesTaskWithUniqueValidName()
        {
            RunnableMappingEntitiesWrapper wrapper = Load();

            IRteTaskWrapper task = wrapper.AddTask();

            // A null result means the generated name breaks no identifier rule; 3 distinct names
            // show it differs from Task_A and Task_B. A fresh wrapper finds it, so AddTask writes
            // the task back at once.
            Assert.Null(RteTaskWrapper.CheckForAutosarIdentifier(task.Name));
            Assert.Equal(3, wrapper.RteTaskWrappers.Select(t => t.Name).Distinct().Count());
            Assert.Contains(task.Name, Load().RteTaskWrappers.Select(t => t.Name));
        }

        [Fact]
        public void DeleteTaskRemovesTaskAndActivationAndUnmapsItsRunnables()
        {
            RunnableMappingEntitiesWrapper wrapper = Load();

            // DeleteTask reports true. The fresh wrapper then shows Task_B alone and the three
            // former Task_A runnables unmapped, and no RTE OS activation still refers to
            // /Cfg/Os/Task_A.
            Assert.True(wrapper.DeleteTask(Task(wrapper, "Task_A")));

            RunnableMappingEntitiesWrapper again = Load();
            Assert.Equal(new[] { "Task_B" }, again.RteTaskWrappers.Select(t => t.Name));
            Assert.All(new[] { "R10a", "Main1", "R10b" }, name => Assert.False(Runnable(again, name).IsMapped));
            object activations = again.RteConfiguration.GetProperty("RteOsInteraction").GetProperty("RteUsedOsActivation");
            Assert.DoesNotContain("/Cfg/Os/Task_A", ((IEnumerable)activations).Cast<object>().Select(a => a.GetProperty("RteActivationOsTaskRef")));
        }

        [Fact]
        public void MapRunnableAppendsOrInsertsAtIndex()
        {
            RunnableMappingEntitiesWrapper wrapper = Load();
            IRteTaskWrapper taskA = Task(wrapper, "Task_A");

            // Starting from R10a, Main1, R10b, MapRunnable without an index appends R5 at position
            // 3. With index 1, Main2 goes before Main1 and the later entries shift, giving five
            // runnables at positions 0 to 4.
            taskA.MapRunnable(Runnable(wrapper, "R5"));
            taskA.MapRunnable(Runnable(wrapper, "Main2"), 1);

            IRteTaskWrapper reloaded = Task(Load(), "Task_A");
            Assert.Equal(new[] { "R10a", "Main2", "Main1", "R10b", "R5" }, Names(reloaded));
            Assert.Equal(new long[] { 0, 1, 2, 3, 4 }, reloaded.RunnableWrappers.Select(r => r.PositionInTask));
        }

        [Fact]
        public void MapRunnableUnderOtherVendorRteGoesByEventAndRefusesRunnableWithoutEvent()
        {
            EcuConfiguration other = Configuration("OtherCfg");
            RunnableMappingEntitiesWrapper wrapper = Load(other);
            IRunnableWrapper s1 = Runnable(wrapper, "S1");
            IRteTaskWrapper t1 = Task(wrapper, "T1");

            // Under OtherCfg the test name says mapping goes by event; S1 maps through its one
            // live trigger event and is read back in T1.
            t1.MapRunnable(s1);
            Assert.Equal(new[] { "S1" }, Names(Task(Load(other), "T1")));

            t1.UnmapRunnable(s1);
            ((RteEventValue)s1.Runnable.TriggerEvents.AliveTargets.Single()).Delete();
            // Mapping a runnable without a trigger event submits one NoTriggerEventWarningMessage,
            // leaves S1 unmapped and writes nothing to T1.
            t1.MapRunnable(s1);

            Assert.Single(RawMessage.Submitted.OfType<NoTriggerEventWarningMessage>());
            Assert.False(s1.IsMapped);
            Assert.Empty(Task(Load(other), "T1").RunnableWrappers);
        }

        [Fact]
        public void UnmapRunnableClosesPositions()
        {
            RunnableMappingEntitiesWrapper wrapper = Load();

            // Unmapping the first of three runnables closes the gap: Main1 and R10b move to
            // positions 0 and 1.
            Task(wrapper, "Task_A").UnmapRunnable(Runnable(wrapper, "R10a"));

            RunnableMappingEntitiesWrapper again = Load();
            Assert.Equal(new[] { "Main1", "R10b" }, Names(Task(again, "Task_A")));
            Assert.Equal(new long[] { 0, 1 }, Task(again, "Task_A").RunnableWrappers.Select(r => r.PositionInTask));
            Assert.False(Runnable(again, "R10a").IsMapped);
        }

        [Fact]
        public void MapToNewTaskMovesAllSelectedRunnables()
        {
            RunnableMappingEntitiesWrapper wrapper = Load();

            IRteTaskWrapper task = wrapper.AddTask();
            foreach (IRunnableWrapper runnable in new[] { Runnable(wrapper, "R5"), Runnable(wrapper, "R100") })
            {
                // A runnable already in a task, such as R100 in Task_B, is unmapped first; R5
                // starts unmapped and is only mapped. Afterwards Task_B is empty and the new task
                // holds R5, R100 in mapping order.
                if (runnable.RteTaskWrapper != null)
                {
                    runnable.RteTaskWrapper.UnmapRunnable(runnable);
                }

                task.MapRunnable(runnable);
            }

            RunnableMappingEntitiesWrapper again = Load();
            Assert.Equal(new[] { "R5", "R100" }, Names(Task(again, task.Name)));
            Assert.Empty(Task(again, "Task_B").RunnableWrappers);
        }

        [Fact]
        public void MoveUpAndDownReorderTask()
        {
            RunnableMappingEntitiesWrapper wrapper = Load();
            IRteTaskWrapper taskA = Task(wrapper, "Task_A");

            // Trace: R10a, Main1, R10b becomes Main1, R10a, R10b after MoveDown, then Main1, R10b,
            // R10a after MoveUp.
            taskA.MoveDown(Runnable(wrapper, "R10a"));
            taskA.MoveUp(Runnable(wrapper, "R10b"));

            Assert.Equal(new[] { "Main1", "R10b", "R10a" }, Names(Task(Load(), "Task_A")));
        }

        [Fact]
        public void EditTaskCellsValidatesNamesAndPersistsValues()
        {
            RunnableMappingEntitiesWrapper wrapper = Load();
            IRteTaskWrapper taskA = Task(wrapper, "Task_A");

            // "1st" breaks an identifier rule and "Task_B" already exists. Each rejected name
            // submits one warning of its own type and leaves Task_A's name unchanged in the
            // configuration.
            taskA.Name = "1st";
            taskA.Name = "Task_B";
            Assert.Single(RawMessage.Submitted.OfType<NoValidIdentifierWarningMessage>());
            Assert.Single(RawMessage.Submitted.OfType<AlreadyExistsIdentifierWarningMessage>());
            Assert.Equal(new[] { "Task_A", "Task_B" }, Load().RteTaskWrappers.Select(t => t.Name));

            taskA.Priority = 7;
            // Handlers are attached only after Priority is set, so they record the Schedule change
            // alone. Only the Os module raises PropertyChanged for it.
            var exported = new List<string>();
            foreach (ModuleConfiguration module in configuration.Modules)
            {
                module.PropertyChanged += (sender, e) => exported.Add(((ModuleConfiguration)sender).Name);
            }

            taskA.Schedule = "NON";
            Assert.Equal(new[] { "Os" }, exported);
            // After the rename the fresh wrapper finds the same runnables under Fast, together
            // with the priority, schedule, sample time and task type set earlier.
            taskA.Name = "Fast";
            taskA.SampleTime = 0.002;
            taskA.TaskType = "EXTENDED";

            IRteTaskWrapper fast = Task(Load(), "Fast");
            Assert.Equal(new[] { "R10a", "Main1", "R10b" }, Names(fast));
            Assert.Equal(7, fast.Priority);
            Assert.Equal("NON", fast.Schedule);
            Assert.Equal(0.002, fast.SampleTime);
            Assert.Equal("EXTENDED", fast.TaskType);
        }

        [Fact]
        public void GenerateRunnableScheduleMapsTimingRunnablesByShortestCycle()
        {
            // With overwrite, Task_A and Task_B are replaced. Timing-triggered runnables are
            // grouped by shortest cycle, sorted ascending, and each task is named by its cycle in
            // ms (0.005 * 1000 formatted "0.###" gives "5", so Task_5ms). Priority is the count
            // minus the index, so with 3 cycles Task_5ms gets 3, Task_10ms 2 and Task_100ms 1.
            // RData and the main functions have no timing cycle and end up unmapped.
            new OSBuilder().GenerateRunnableSchedule(configuration, true);

            RunnableMappingEntitiesWrapper wrapper = Load();
            Assert.Equal(new[] { "Task_5ms", "Task_10ms", "Task_100ms" }, wrapper.RteTaskWrappers.Select(t => t.Name));
            Assert.Equal(new[] { "R5" }, Names(Task(wrapper, "Task_5ms")));
            Assert.Equal(new[] { "R10a", "R10b" }, Names(Task(wrapper, "Task_10ms")));
            Assert.Equal(new[] { "R100" }, Names(Task(wrapper, "Task_100ms")));
            Assert.Equal(0.005, Task(wrapper, "Task_5ms").SampleTime);
            Assert.Equal(3, Task(wrapper, "Task_5ms").Priority);
            Assert.All(new[] { "RData", "Main1", "Main2" }, name => Assert.False(Runnable(wrapper, name).IsMapped));
        }

        [Fact]
        public void CheckForAutosarIdentifierAppliesRulesInOrder()
        {
            // The rules are checked in order: empty, length, first character, allowed characters.
            // "_a-" breaks the last two but reports the first-character rule. 129 characters are
            // too long, while "Task_1" plus 122 x (128 characters) passes.
            Assert.Equal(Resources.StringEmptyMessageText, RteTaskWrapper.CheckForAutosarIdentifier(string.Empty).Message);
            Assert.Equal(Resources.NameCIdentifierExceedMaximumLengthsMessageText, RteTaskWrapper.CheckForAutosarIdentifier(new string('a', 129)).Message);
            Assert.Equal(Resources.NameARIdentifierFirstCharacterInvalidMessageText, RteTaskWrapper.CheckForAutosarIdentifier("_a-").Message);
            Assert.Equal(Resources.NameCIdentifierNotAllowedCharactersMessageText, RteTaskWrapper.CheckForAutosarIdentifier("a-b").Message);
            Assert.Null(RteTaskWrapper.CheckForAutosarIdentifier("Task_1" + new string('x', 122)));
        }

        private EcuConfiguration Configuration(string name)
        {
            // Searches only configurations under ECUs; Single throws on zero or several matches.
            return project.Systems.SelectMany(s => s.Topologies).SelectMany(t => t.Ecus).SelectMany(e => e.EcuConfigurations).Single(c => c.Name == name);
        }

        /// <summary>
        /// A new entities wrapper on the configuration, as the editor control creates it.
        /// </summary>
        private RunnableMappingEntitiesWrapper Load(EcuConfiguration ecuConfiguration = null)
        {
            // Each call builds a new wrapper that reads the configuration again, so anything seen
            // through it is what earlier wrappers wrote back. The part gets only the BSW plug-in
            // manager, which in the host stub just prints the call.
            var part = new RunnableMappingEditorPart { RpBswPluginManager = new BswPluginManager() };
            var wrapper = new RunnableMappingEntitiesWrapper(part, ecuConfiguration ?? configuration);
            wrapper.UpdateRunnableMappingEntities();
            return wrapper;
        }

        private static IRteTaskWrapper Task(RunnableMappingEntitiesWrapper wrapper, string name)
        {
            // Single fails the test unless exactly one task has the name, so duplicate names are
            // caught as well.
            return wrapper.RteTaskWrappers.Single(t => t.Name == name);
        }

        private static IRunnableWrapper Runnable(RunnableMappingEntitiesWrapper wrapper, string name)
        {
            return wrapper.RunnableWrappers.Single(r => r.Name == name);
        }

        private static string[] Names(IRteTaskWrapper task)
        {
            // Names in the order of the task's runnable list, which the position checks rely on.
            return task.RunnableWrappers.Select(r => r.Name).ToArray();
        }
    }
}
