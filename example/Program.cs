// Plays the host application's part for the Runnable Mapping Editor, written for this project: loads
// a project file, shows the host's main window with the project tree, and starts the component as
// the host would (parts and ports, host services into its required ports, connect, prepare).
using System;
using System.IO;
using System.Windows.Forms;
using torneTec.SystemDesk.Components;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities;
using torneTec.SystemDesk.Host;

namespace torneTec.SystemDesk.Example
{
    /// <summary>
    /// The example program: right-click an ECU configuration in the tree, or double-click it, to
    /// open its runnable mapping editor.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Starts with the project file given as the argument, else SampleProject.xml beside the exe.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            string path = args.Length > 0 ? args[0]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleProject.xml");
            Application.EnableVisualStyles();
            Project project;
            try
            {
                project = Project.Load(path);
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine("Cannot load {0}: {1}", path, exception.Message);
                return 1;
            }

            var osBuilder = new OSBuilder();
            var mainWindow = new MainWindow { OSBuilder = osBuilder };
            mainWindow.Text = "Host - " + Path.GetFileName(path);
            mainWindow.ShowProject(project);

            var component = new RunnableMappingEditorComponent();
            component.CreatePartsAndPorts();
            component.RpGuiServices.AddService(typeof(IBarKeeper), mainWindow.BarKeeper);
            component.RpGuiServices.AddService(typeof(IDialogManager), mainWindow.DialogManager);
            component.RpProjectServices.AddService(typeof(IPropertyInspector), mainWindow.PropertyInspector);
            component.RpOSBuilder.AddService(typeof(IOSBuilder), osBuilder);
            component.RpBswPluginManager.AddService(typeof(IBswPluginManager), new BswPluginManager());
            component.Connect();
            component.PrepareToStart();

            mainWindow.FormClosing += (sender, e) => component.ProjectClosing();
            Application.Run(mainWindow);
            return 0;
        }
    }
}
