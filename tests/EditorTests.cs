/*
 * Drives the runnable mapping editor component inside a shown main window. The constructor loads
 * the editor test project and shows it in a main window that shares one OSBuilder with the
 * component. It hands the component the window's bar keeper, dialog manager and property
 * inspector, plus the OS builder and BSW plug-in manager, through its Rp ports, then connects and
 * starts it. The tests act through context menus, the default command and the editor service, then
 * check the windows the bar keeper lists. Application.DoEvents after a step lets queued window
 * messages run before the asserts read window state.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using torneTec.SystemDesk.Components.RunnableMappingEditor.Internal;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DialogFoundation.ComplexControls;
using torneTec.SystemDesk.Entities;
using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.Host;
using Xunit;

namespace torneTec.SystemDesk.Components.Tests
{
    /// <summary>
    /// Start, opening and staying in step through the component as the host starts it (the
    /// wiring of example/Program.cs), with the host's main window shown (run in Xvfb), on
    /// tests/Data/Editor.xml.
    /// </summary>
    public class EditorTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own project, main window and
        /// component, and Dispose tears them down.
        /// </summary>
        private readonly Project project;
        private readonly MainWindow mainWindow;
        private readonly RunnableMappingEditorComponent component;

        public EditorTests()
        {
            // Every model passed to the display hook is answered with OK.
            RawMessage.DisplayHook = model => DialogResultCode.OK;
            // Project.Load also sets Project.Current to this project, replacing the one loaded by
            // any earlier test.
            project = Project.Load(Path.Combine(Path.GetDirectoryName(typeof(EditorTests).Assembly.Location), "Data", "Editor.xml"));
            var osBuilder = new OSBuilder();
            mainWindow = new MainWindow { OSBuilder = osBuilder };
            mainWindow.ShowProject(project);
            mainWindow.Show();

            // Steps run in this order: create parts and ports, add a service to each Rp port,
            // Connect, PrepareToStart, then DoEvents so the main window and component settle
            // before any test acts.
            component = new RunnableMappingEditorComponent();
            component.CreatePartsAndPorts();
            component.RpGuiServices.AddService(typeof(IBarKeeper), mainWindow.BarKeeper);
            component.RpGuiServices.AddService(typeof(IDialogManager), mainWindow.DialogManager);
            component.RpProjectServices.AddService(typeof(IPropertyInspector), mainWindow.PropertyInspector);
            component.RpOSBuilder.AddService(typeof(IOSBuilder), osBuilder);
            component.RpBswPluginManager.AddService(typeof(IBswPluginManager), new BswPluginManager());
            component.Connect();
            component.PrepareToStart();
            Application.DoEvents();
        }

        public void Dispose()
        {
            // The project is closed in the component before the main window goes away; DoEvents
            // then runs the queued close messages.
            component.ProjectClosing();
            mainWindow.Close();
            mainWindow.Dispose();
            Application.DoEvents();
        }

        [Fact]
        public void MapCommandStandsInConfigurationMenusEnabledOnlyWithEcuAndSystem()
        {
            // This configuration sits directly under the system, with no ECU owner; Single fails
            // the test unless there is exactly one.
            EcuConfiguration loose = project.Systems[0].EcuConfigurations.Single();

            // The map command is enabled for a configuration under an ECU but disabled for the
            // system-level one, and the default command refuses it, so no window opens.
            ToolStripItem item = MenuItem(Configuration("Cfg"));
            Assert.Equal("&Map runnables to task...", item.Text);
            Assert.True(item.Enabled);
            Assert.False(MenuItem(loose).Enabled);
            Assert.False(mainWindow.RunDefaultCommand(loose));
            Assert.Empty(Windows);
            Assert.NotNull(Editor);
        }

        [Fact]
        public void OpeningGivesOneCaptionedWindowPerConfigurationAndBringsItToFront()
        {
            EcuConfiguration configuration = Configuration("Cfg");
            // A selection is set first so the test can see that opening the editor clears it.
            mainWindow.PropertyInspector.SetSelectedObject(project);

            Editor.ShowRunnableMappingEditor(configuration);
            Application.DoEvents();
            HostWindow window = Assert.Single(Windows);
            // The caption joins the system, ECU and configuration names with " : ".
            Assert.Equal("Sys : Ecu1 : Cfg", window.Caption);
            Assert.NotNull(window.WindowIcon);
            Assert.True(window.IsActive);
            Assert.Null(mainWindow.PropertyInspector.SelectedObject);

            // Opening a second configuration through the default command adds a second window and
            // takes activation from the first.
            Assert.True(mainWindow.RunDefaultCommand(Configuration("Cfg2")));
            Application.DoEvents();
            Assert.Equal(2, Windows.Count);
            Assert.False(window.IsActive);

            // Clicking the command for an already open configuration reactivates its window and
            // makes it the active MDI child instead of opening another one.
            MenuItem(configuration).PerformClick();
            Application.DoEvents();
            Assert.Equal(2, Windows.Count);
            Assert.True(window.IsActive);
            Assert.Same(window.Form, mainWindow.ActiveMdiChild);

            // Once the form is closed, its window leaves the list, and opening the same
            // configuration again brings the count back to 2.
            window.Form.Close();
            Application.DoEvents();
            Assert.DoesNotContain(window, Windows);
            Editor.ShowRunnableMappingEditor(configuration);
            Assert.Equal(2, Windows.Count);
        }

        [Fact]
        public void OutsideChangeLocksUntilRefreshRenameRenewsCaptionDeletionCloses()
        {
            EcuConfiguration configuration = Configuration("Cfg");
            Editor.ShowRunnableMappingEditor(configuration);
            Application.DoEvents();
            HostWindow window = Assert.Single(Windows);
            // The editor control is looked up in the window content under the window's name; the
            // status and task grid controls are found by name, searching nested controls.
            var editor = (RunnableMappingEditorControl)window.Content.Controls[window.Name];
            var status = (EditorStatusInfoControl)editor.Controls.Find("editorStatusInfoControl", true).Single();
            Control tasks = editor.Controls.Find("gridControlTasks", true).Single();
            Assert.Equal(string.Empty, status.StatusText);
            Assert.Single(editor.EntitiesWrapper.RteTaskWrappers);

            // Regenerating the schedule from outside the editor locks it: the status shows
            // Refresh, the task grid is disabled and the old single task stays until the status is
            // clicked. Refresh then reads the 2 generated tasks, one per distinct shortest cycle.
            new OSBuilder().GenerateRunnableSchedule(configuration, true);
            Assert.Equal("Refresh", status.StatusText);
            Assert.False(tasks.Enabled);
            Assert.Single(editor.EntitiesWrapper.RteTaskWrappers);
            status.PerformClick();
            Assert.Equal(string.Empty, status.StatusText);
            Assert.True(tasks.Enabled);
            Assert.Equal(2, editor.EntitiesWrapper.RteTaskWrappers.Count);

            // A RunnableMappingAffectorChange notification on the configuration locks the editor
            // the same way.
            configuration.OnPropertyChanged("RunnableMappingAffectorChange");
            Assert.Equal("Refresh", status.StatusText);
            status.PerformClick();
            // After the context menu call, the test expects this LastModifiedUtcTime change on the
            // Os module to leave the status empty.
            editor.OnModifyContextMenu(editor, null, null, Point.Empty);
            configuration.Modules.Single(m => m.Name == "Os").OnPropertyChanged("LastModifiedUtcTime");
            Assert.Equal(string.Empty, status.StatusText);

            // Renaming the system, the ECU and the configuration renews the caption at once,
            // without DoEvents.
            project.Systems[0].Name = "System";
            configuration.Owner.Name = "Engine";
            configuration.Name = "Config";
            Assert.Equal("System : Engine : Config", window.Caption);

            // Deleting the configuration closes its window; later notifications on it no longer
            // change the closed editor's status.
            configuration.Delete();
            Application.DoEvents();
            Assert.Empty(Windows);
            configuration.OnPropertyChanged("RunnableMappingAffectorChange");
            Assert.Equal(string.Empty, status.StatusText);

            EcuConfiguration other = Configuration("Cfg2");
            Editor.ShowRunnableMappingEditor(other);
            Application.DoEvents();
            Assert.Single(Windows);
            // Owner.Owner is the topology (configuration, then ECU, then topology, as Project.Load
            // sets owners). Deleting it closes the editor of a configuration below it and removes
            // that configuration's tree node.
            other.Owner.Owner.Delete();
            Application.DoEvents();
            Assert.Empty(Windows);
            Assert.Null(mainWindow.FindNode(other));
        }

        /// <summary>
        /// Fetched from PpRunnableMappingEditor anew on each use.
        /// </summary>
        private IRunnableMappingEditor Editor => (IRunnableMappingEditor)component.PpRunnableMappingEditor.GetService(typeof(IRunnableMappingEditor));

        /// <summary>
        /// The bar keeper's list of hosted windows, read anew on each use.
        /// </summary>
        private IList<HostWindow> Windows => mainWindow.BarKeeper.Windows.All;

        /// <summary>
        /// Builds a fresh context menu for the configuration and picks the map command by its item
        /// name.
        /// </summary>
        private ToolStripItem MenuItem(EcuConfiguration configuration)
        {
            return mainWindow.CreateContextMenu(configuration, Point.Empty).Strip.Items["MapRunnablesContextMenuItem"];
        }

        /// <summary>
        /// Searches only configurations under ECUs, so system-level ones are never found; Single
        /// throws on zero or several matches.
        /// </summary>
        private EcuConfiguration Configuration(string name)
        {
            return project.Systems.SelectMany(s => s.Topologies).SelectMany(t => t.Ecus).SelectMany(e => e.EcuConfigurations).Single(c => c.Name == name);
        }
    }
}
