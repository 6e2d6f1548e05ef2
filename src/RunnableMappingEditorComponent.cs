/*
 * Adds a "map runnables" command to the context menu and default click of ECU configurations, and
 * opens the runnable mapping editor for the clicked configuration. CreateMultiPorts and
 * CreateParts set up the ports and the single RunnableMappingEditorPart. ConnectRequiredInternal
 * hands services from the required ports to that part, and ConnectProvidedInternal publishes the
 * part as IRunnableMappingEditor. PrepareToStartImpl reads the part's bar keeper, so the required
 * services must be connected first. The menu and click handlers store the clicked configuration in
 * contextEcuConfiguration; the command handler reads it and then clears it.
 */
using System;
using torneTec.SystemDesk.ComponentFoundation;
using torneTec.SystemDesk.Components.RunnableMappingEditor.Internal;
using torneTec.SystemDesk.Components.RunnableMappingEditor.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.EcuConfigurations;

namespace torneTec.SystemDesk.Components
{
    /// <summary>
    /// Component that owns the editor part and the ports through which it gets and offers services.
    /// </summary>
    public class RunnableMappingEditorComponent : ComponentBase
    {
        #region Members
        /// <summary>
        /// These two numbers identify the module for help contexts and for the warning messages.
        /// </summary>
        public const int MainModuleNumber = 97;
        public const int SubModuleNumber = 200;
        /// <summary>
        /// Does the editing work; this component only wires services and the menu command into it.
        /// </summary>
        private RunnableMappingEditorPart runnableMappingEditorPart;
        private MultiPort rpBasicServices;
        private MultiPort rpGuiServices;
        private MultiPort rpOSBuilder;
        private MultiPort rpBswPluginManager;
        private MultiPort rpProjectServices;
        private MultiPort ppRunnableMappingEditor;

        // Runnable mapping context menu entry
        private IGuiCommand mapRunnablesGuiCommand;

        // ECU configuration where the context menu is called on
        private EcuConfiguration contextEcuConfiguration;
        #endregion

        #region Properties

        public MultiPort PpRunnableMappingEditor
        {
            get { return ppRunnableMappingEditor; }
        }

        public MultiPort RpBasicServices
        {
            get { return rpBasicServices; }
        }

        public MultiPort RpGuiServices
        {
            get { return rpGuiServices; }
        }

        public MultiPort RpOSBuilder
        {
            get { return rpOSBuilder; }
        }

        public MultiPort RpBswPluginManager
        {
            get { return rpBswPluginManager; }
        }

        public MultiPort RpProjectServices
        {
            get { return rpProjectServices; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Builds a help context for this module from MainModuleNumber, SubModuleNumber and the
        /// given id.
        /// </summary>
        public static IHelpContext CreateHelpContext(int contextId)
        {
            return HelpManager.
                CreateHelpContext(MainModuleNumber, SubModuleNumber, contextId);
            
        }

        public static IHelpContext CreateHelpContext()
        {
            return HelpManager.
                CreateHelpContext(MainModuleNumber, SubModuleNumber);

        }

        /// <summary>
        /// Reads RpBarKeeper from the part, so ConnectRequiredInternal must already have set it. If
        /// the bar keeper has no context menu helper, nothing is registered.
        /// </summary>
        protected override void PrepareToStartImpl()
        {
            IBarKeeper barKeeper = runnableMappingEditorPart.RpBarKeeper;
            IContextMenuHelper contextMenuHelper = barKeeper.ContextMenuHelper;
            if (contextMenuHelper != null)
            {
                // create and configure a gui command for the ecu configuration context menu
                if (mapRunnablesGuiCommand == null)
                {
                    mapRunnablesGuiCommand =
                        barKeeper.GuiCommands.CreateOrGetContextCommand("MapRunnablesGuiCommand",
                        Resources.RunnableMappingContextMenuEntry,
                        Resources.MapRunnablesToolTip, Resources.MapRunnablesDescription,
                        23,
                        Resources._032610_16, System.Windows.Forms.Keys.None);

                    mapRunnablesGuiCommand.Enabled = true;
                    mapRunnablesGuiCommand.PrimaryEventHandler += new
                        EventHandler(MapRunnablesGuiCommandPrimaryEventHandler);
                }

                // Registers the context menu handler and the default click handler for
                // EcuConfiguration objects.
                contextMenuHelper.AddEventHandler(typeof(EcuConfiguration),
                    new ModifyContextMenuEventHandler(ModifyContextMenuForEcuConfiguration));

                // ECU configuration: default click handling	
                contextMenuHelper.AddDefaultGuiCommandEventHandler(typeof(EcuConfiguration),
                    new GetDefaultGuiCommandEventHandler(GetDefaultGuiCommandForEcuConfiguration));
            }
        }

        /// <summary>
        /// Runs for a default action on a tree object. For an EcuConfiguration it stores the
        /// object, refreshes the command's enabled state and offers the command with priority 100.
        /// Other objects are ignored.
        /// </summary>
        private void GetDefaultGuiCommandForEcuConfiguration(object sender, IDefaultGuiCommands
            defaultGuiCommands, object contextObject, System.Drawing.Point point)
        {
            EcuConfiguration ecuConfiguration = contextObject as EcuConfiguration;
            if (ecuConfiguration != null)
            {
                contextEcuConfiguration = ecuConfiguration;
                UpdateMapRunnablesGuiCommandEnableState();
                defaultGuiCommands.AddDefaultGuiCommand(100, mapRunnablesGuiCommand);
            }
        }

        /// <summary>
        /// For an EcuConfiguration it stores the object, refreshes the enabled state and adds the
        /// menu item at position 120000 bound to the shared command.
        /// </summary>
        private void ModifyContextMenuForEcuConfiguration(object sender,
            IContextMenuItems contextMenuItems, object contextObject, System.Drawing.Point point)
        {
            // valid context
            EcuConfiguration ecuConfiguration = contextObject as EcuConfiguration;
            if (ecuConfiguration != null)
            {
                contextEcuConfiguration = ecuConfiguration;
                UpdateMapRunnablesGuiCommandEnableState();
                contextMenuItems.CreateOrGetStandardMenuItem
                    ("MapRunnablesContextMenuItem", 120000, mapRunnablesGuiCommand);
            }
        }

        /// <summary>
        /// The command is enabled only when a configuration is stored and both its Owner and
        /// OwnerSystemValue are non-null. Otherwise it is disabled, including after the command
        /// handler has cleared the stored configuration.
        /// </summary>
        private void UpdateMapRunnablesGuiCommandEnableState()
        {
            bool enableMenuCommand = false;

            // only enable the context menu for valid ECU configurations
            if (contextEcuConfiguration != null &&
                contextEcuConfiguration.Owner != null &&
                contextEcuConfiguration.OwnerSystemValue != null)
            {
                enableMenuCommand = true;
            }

            // enable gui command for ecu configurations
            mapRunnablesGuiCommand.Enabled = enableMenuCommand;
        }

        /// <summary>
        /// Checks the same three conditions again before opening the editor, because the stored
        /// configuration may have been cleared since the menu was built.
        /// </summary>
        private void MapRunnablesGuiCommandPrimaryEventHandler(object sender, EventArgs e)
        {
            if (contextEcuConfiguration != null && contextEcuConfiguration.OwnerSystemValue != null &&
                contextEcuConfiguration.Owner != null)
            {
                runnableMappingEditorPart.ShowRunnableMappingEditor(contextEcuConfiguration);
                // Clearing the stored configuration means a later call without a new menu or click
                // event opens nothing.
                contextEcuConfiguration = null;
            }
        }

        protected override void ProjectClosingInternal()
        {
            // Drops the stored configuration so the component holds no reference into the closing
            // project.
            contextEcuConfiguration = null;
            base.ProjectClosingInternal();
        }

        protected override void ConnectProvidedInternal()
        {
            // Other components get the part itself when they ask this port for
            // IRunnableMappingEditor.
            ppRunnableMappingEditor.AddService(typeof(IRunnableMappingEditor), runnableMappingEditorPart);
        }

        protected override void ConnectRequiredInternal()
        {
            // Each lookup uses "as", so a service the port does not supply, or supplies as another
            // type, leaves the part's property null.
            runnableMappingEditorPart.RpPropertyInspector = rpProjectServices.GetService(typeof(IPropertyInspector)) as IPropertyInspector;
            runnableMappingEditorPart.RpBarKeeper = rpGuiServices.GetService(typeof(IBarKeeper)) as IBarKeeper;
            runnableMappingEditorPart.RpDialogManager = rpGuiServices.GetService(typeof(IDialogManager)) as IDialogManager;
            runnableMappingEditorPart.RpOSBuilder = rpOSBuilder.GetService(typeof(IOSBuilder)) as IOSBuilder;
            runnableMappingEditorPart.RpBswPluginManager = rpBswPluginManager.GetService(typeof(IBswPluginManager)) as IBswPluginManager;
        }

        protected override void CreateMultiPorts()
        {
            // The first two ports and the provided port are typed by interface; the three services
            // ports are identified by interface name strings.
            rpOSBuilder = base.CreateMultiPort("rpOSBuilder", GetType().Name, typeof(IOSBuilder));
            rpBswPluginManager = base.CreateMultiPort("rpBswPluginManager", GetType().Name, typeof(IBswPluginManager));
            rpProjectServices = base.CreateMultiPort("rpProjectServices", GetType().Name, "IProjectServices");
            rpBasicServices = base.CreateMultiPort("rpBasicServices", GetType().Name, "IBasicServices");
            rpGuiServices = base.CreateMultiPort("rpGuiServices", GetType().Name, "IGuiServices");
            ppRunnableMappingEditor = base.CreateMultiPort("ppRunnableMappingEditor", GetType().Name, typeof(IRunnableMappingEditor));
        }

        protected override void CreateParts()
        {
            // The part is created here, before the connect methods run, because they set its
            // properties.
            runnableMappingEditorPart = base.CreateIncludedComponentPart<RunnableMappingEditorPart>();
        }
        #endregion
    }
}
