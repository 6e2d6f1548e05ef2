/*
 * Keeps at most one MDI editor window per EcuConfiguration. ShowRunnableMappingEditor either
 * builds a new RunnableMappingEditorControl with its window or brings the existing window to
 * front. Two dictionaries keyed by the same configuration hold the control and the window:
 * CreateNewEditor fills both together and RemoveEditor empties both together. Subscriptions on the
 * configuration, its owner, the owner's owner and OwnerSystemValue close editors on deletion and
 * refresh captions on Name changes. Window Activate/Deactivate hooks attach and detach the
 * control's GUI commands, and closing a window routes back into RemoveEditor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using torneTec.SystemDesk.Components.RunnableMappingEditor.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Logging;
using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.Entities.Topology;
using Messages = torneTec.SystemDesk.Components.RunnableMappingEditor.Messages;

namespace torneTec.SystemDesk.Components.RunnableMappingEditor.Internal
{
    public class RunnableMappingEditorPart : IRunnableMappingEditor
    {
        /// <summary>
        /// Opened editors
        /// </summary>
        private Dictionary<EcuConfiguration, RunnableMappingEditorControl> openedEditors;

        /// <summary>
        /// Opened windows
        /// </summary>
        private Dictionary<EcuConfiguration, IWindow> openedWindows;

        /// <summary>
        /// standard constructor
        /// </summary>
        public RunnableMappingEditorPart()
		{
            // Both maps use the default comparer for EcuConfiguration, and every add or remove
            // touches both, so they always hold the same key set.
            openedEditors = new Dictionary<EcuConfiguration, RunnableMappingEditorControl>();
            openedWindows = new Dictionary<EcuConfiguration, IWindow>();
		}

        #region Properties

        /// <summary>
        /// Getter/Setter for PropertyInspector
        /// </summary>
        public IPropertyInspector RpPropertyInspector { get; set; }

        /// <summary>
        /// Getter/Setter for DialogManager
        /// </summary>
        public IDialogManager RpDialogManager { get; set; }

        /// <summary>
        /// Getter/Setter for BarKeeper
        /// </summary>
        public IBarKeeper RpBarKeeper { get; set; }

        /// <summary>
        /// Getter/Setter for OSBuilder
        /// </summary>
        public IOSBuilder RpOSBuilder { get; set; }

        /// <summary>
        /// Getter/Setter for BswPluginManager
        /// </summary>
        public IBswPluginManager RpBswPluginManager { get; set; }
        #endregion

        #region IRunnableMappingEditor Members

        /// <summary>
        /// Shows the mapping editor for an EcuConfiguration object
        /// </summary>
        /// <param name="ecuConfig">The EcuConfiguration object</param>
        public void ShowRunnableMappingEditor(EcuConfiguration ecuConfig)
        {
            if (ecuConfig == null)
            {
                DoAssert.IfArgumentNull(ecuConfig, "ecuConfig");
            }
            // don't show the editor if ecu config is deleted
            if (ecuConfig.Owner != null)
            {
                // The previous cursor is saved so the finally block restores it even when
                // CreateNewEditor throws, for example when no MDI window could be created.
                Cursor oldCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                Cursor.Show();
                try
                {
                    // Only openedEditors is checked here, and EnsureVisibilityForEditor then reads
                    // openedWindows; this works because both maps share the same keys.
                    if (!openedEditors.ContainsKey(ecuConfig))
                    {
                        CreateNewEditor(ecuConfig);
                    }
                    else
                    {
                        EnsureVisibilityForEditor(ecuConfig);
                    }
                }
                finally
                {
                    Cursor.Current = oldCursor;
                }
            }
        }

        /// <summary>
        /// Ensure the visibility of the editor by bringing it to front
        /// </summary>
        /// <param name="ecuConfig">The ECU Configuration element to show the editor for</param>
        private void EnsureVisibilityForEditor(EcuConfiguration ecuConfig)
        {
            // The indexer throws if the key is absent, so this must only be reached for a
            // configuration already registered by CreateNewEditor.
            openedWindows[ecuConfig].BringToFront();
        }

        /// <summary>
        /// Create a new editor within an MDI Document window
        /// </summary>
        /// <param name="ecuConfig">The EcuConfiguration element to create the editor for</param>
        private void CreateNewEditor(EcuConfiguration ecuConfig)
        {
            // The monitor is disposed at the end of the using block, so the measured span covers
            // control creation, window setup and event wiring.
            using (LoggingMonitor.GetInstance<PerformanceLoggingMonitor>("RunnableMappingEditor öffnen"))
            {
                RunnableMappingEditorControl runnableMappingEditor = new RunnableMappingEditorControl(ecuConfig, this);
                // A GUID keeps names unique across several open editors. The activate, deactivate
                // and close handlers find the control in window.Content.Controls under
                // window.Name, so that lookup succeeds only if the window carries this same name,
                // which is passed to Create below.
                runnableMappingEditor.Name = string.Format("RunnableMappingEditor{0}", Guid.NewGuid());
                runnableMappingEditor.Dock = DockStyle.Fill;
                runnableMappingEditor.AutoSize = true;
                runnableMappingEditor.TabIndex = 0;

                string editorCaption = getEditorCaption(ecuConfig);

                // If Create returns null, the exception below is thrown before either map is
                // touched, so no half-registered editor is left behind.
                IWindow window = RpBarKeeper.Windows.Create(runnableMappingEditor.Name, editorCaption, DockingState.MDI, false);
                if (window != null)
                {
                    // The maps are filled before events are connected, so a Name change raised
                    // during setup already finds this window in updateAllEditorCaptions.
                    openedEditors[ecuConfig] = runnableMappingEditor;
                    openedWindows[ecuConfig] = window;
                    window.Content.Controls.Add(runnableMappingEditor);
                    ConnectMdiWindowEvents(window);
                    // Connect dereferences Owner.Owner and OwnerSystemValue; the caller only
                    // checked Owner for null, so those must also be set for any configuration
                    // shown here.
                    Connect(ecuConfig);
                    // set the icon of the window
                    var bitmap = new Bitmap(RunnableMappingEditor.Properties.Resources._032610_16);
                    bitmap.MakeTransparent(Color.Magenta);
                    // GetHicon creates a native icon handle from the bitmap. The icon is then
                    // built from that handle, which is why the bitmap itself can be disposed
                    // before Icon.FromHandle is called.
                    IntPtr Hicon = bitmap.GetHicon();
                    bitmap.Dispose();
                    System.Drawing.Icon newIcon = System.Drawing.Icon.FromHandle(Hicon);
                    window.WindowIcon = newIcon;
                    window.Size = new Size(950, 500);
                    window.Visible = true;
                }
                else
                {
                    throw new InvalidOperationException("Could not create a new mdi window to show the RunnableMappingEditor!");
                }
            }
        }

        /// <summary>
        /// Removes an editor from the internal maps
        /// </summary>
        /// <param name="editorControl">editor control to remove</param>
        internal void RemoveEditor(RunnableMappingEditorControl editorControl)
        {
            // Both a null control and a control without EntitiesWrapper are ignored silently.
            if (editorControl != null)
            {
                if (editorControl.EntitiesWrapper != null)
                {
                    EcuConfiguration ecuConfig = editorControl.EntitiesWrapper.EcuConfiguration;
                    
                    RemoveEditor(ecuConfig);
                }
            }
        }

        /// <summary>
        /// Removes an editor from the internal maps
        /// </summary>
        /// <param name="config"></param>
        private void RemoveEditor(EcuConfiguration config)
        {
            if (config != null)
            {
                // Configurations without an open editor fall through. This lets the deletion
                // handlers pass every configuration of an ECU or topology without checking.
                if (openedWindows.ContainsKey(config))
                {
                    // Window events are unhooked before Close is called. Otherwise closing would
                    // raise MdiWindowClosed and re-enter RemoveEditor for this configuration,
                    // which is still in both maps until the removals below.
                    DisconnectMdiWindowEvents(openedWindows[config]);
                    Disconnect(config);

                    // The control is still looked up by config here, so map entries are removed
                    // only after the control and window have been disconnected and closed.
                    openedEditors[config].Disconnect();
                    openedWindows[config].Close();

                    openedEditors.Remove(config);
                    openedWindows.Remove(config);
                }
            }
        }

        /// <summary>
        /// Connect ecu config, topology and if necessary parent default value 
        /// </summary>
        /// <param name="ecuConfig"></param>
        private void Connect( EcuConfiguration ecuConfig )
        {
            // The ECU owner and the owner's owner are watched for deletion so that removing a
            // parent also closes this editor. The ECU and the system value are watched for
            // property changes because their names appear in the caption.
            ecuConfig.NotifyDeleted += new EventHandler(OnEcuConfigurationNotifyDeleted);
            ecuConfig.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnEntityPropertyChanged);
            ecuConfig.Owner.NotifyDeleted += new EventHandler(OnEcuNotifyDeleted);
            ecuConfig.Owner.Owner.NotifyDeleted += new EventHandler(OnTopologyNotifyDeleted);
            ecuConfig.Owner.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnEntityPropertyChanged);
            ecuConfig.OwnerSystemValue.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnEntityPropertyChanged);
        }

        /// <summary>
        /// Disconnect ecu config, topology and if necessary parent default value
        /// </summary>
        /// <param name="ecuConfig"></param>
        private void Disconnect(EcuConfiguration ecuConfig)
        {
            // Unsubscribing with freshly created delegates works because delegates with the same
            // target and method compare equal; this list must mirror Connect exactly.
            ecuConfig.NotifyDeleted -= new EventHandler(OnEcuConfigurationNotifyDeleted);
            ecuConfig.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnEntityPropertyChanged);
            ecuConfig.Owner.NotifyDeleted -= new EventHandler(OnEcuNotifyDeleted);
            ecuConfig.Owner.Owner.NotifyDeleted -= new EventHandler(OnTopologyNotifyDeleted);
            ecuConfig.Owner.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnEntityPropertyChanged);
            ecuConfig.OwnerSystemValue.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnEntityPropertyChanged);
        }

        /// <summary>
        /// Connect own events
        /// </summary>
        /// <param name="window"></param>
        private void ConnectMdiWindowEvents(IWindow window)
        {
            if (window != null)
            {
                // These handlers are removed again in DisconnectMdiWindowEvents, which
                // RemoveEditor calls before closing the window.
                window.Activate += new EventHandler(RunnableMappingEditorMdiWindowActivate);
                window.Deactivate += new EventHandler(RunnableMappingEditorMdiWindowDeactivate);
                window.MdiWindowClosed += new EventHandler(RunnableMappingEditorMdiWindowClosed);
            }
        }

        /// <summary>
        /// Disconnect own events
        /// </summary>
        /// <param name="window"></param>
        private void DisconnectMdiWindowEvents(IWindow window)
        {
            if (window != null)
            {
                window.Activate -= new EventHandler(RunnableMappingEditorMdiWindowActivate);
                window.Deactivate -= new EventHandler(RunnableMappingEditorMdiWindowDeactivate);
                window.MdiWindowClosed -= new EventHandler(RunnableMappingEditorMdiWindowClosed);
            }
        }

        /// <summary>
        /// Event handler for the deletion of ecu configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnEcuConfigurationNotifyDeleted(object sender, EventArgs e)
        {
            // Senders that are not EcuConfiguration instances are ignored.
            EcuConfiguration ecuConfiguration = sender as EcuConfiguration;
            if (ecuConfiguration != null)
            {
                this.RemoveEditor(ecuConfiguration);
            }
        }

        /// <summary>
        /// Event handler for the deletion of a ecu instance
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnEcuNotifyDeleted(object sender, EventArgs e)
        {
            EcuInstanceValue ecuInstanceValue = sender as EcuInstanceValue;
            if (ecuInstanceValue != null)
            {
                // RemoveEditor changes only the two maps, not ecuInstanceValue.EcuConfigurations,
                // so enumerating that collection while removing is fine.
                foreach (EcuConfiguration ec in ecuInstanceValue.EcuConfigurations)
                {
                    this.RemoveEditor(ec);
                }
            }
        }

        /// <summary>
        /// Event handler for the deletion of a topology
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTopologyNotifyDeleted(object sender, EventArgs e)
        {
            TopologyValue topologyValue = sender as TopologyValue;
            if (topologyValue != null)
            {
                // Editors are closed here only while the topology's IsDeleted flag is still false;
                // otherwise the handler does nothing.
                if (!topologyValue.IsDeleted)
                {
                    foreach (EcuInstanceValue ecu in topologyValue.Ecus)
                    {
                        foreach (EcuConfiguration ec in ecu.EcuConfigurations)
                        {
                            this.RemoveEditor(ec);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for becoming aware of changing property values of entities 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any Name change triggers a refresh of every caption, not just this editor's. A
            // system value or ECU can appear in the captions of several open editors.
            if (e.PropertyName == "Name")
            {
                updateAllEditorCaptions();
            }
        }

        /// <summary>
        /// MDIWindow activated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RunnableMappingEditorMdiWindowActivate(object sender, EventArgs e)
        {
            IWindow window = sender as IWindow;
            if (window != null)
            {
                // Returns null when no control is registered under the window's name or it is of
                // another type; activation is then skipped silently.
                RunnableMappingEditorControl control = window.Content.Controls[window.Name] as RunnableMappingEditorControl;
                if (control != null)
                {
                    control.ConnectGuiCommands();
                    control.Focus();
                    if (RpPropertyInspector != null)
                    {
                        // Clearing the selection keeps the property inspector from showing an
                        // object left over from the previously active window.
                        RpPropertyInspector.SetSelectedObject(null);
                    }
                }
            }
        }

        /// <summary>
        /// MDI Window deactivated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RunnableMappingEditorMdiWindowDeactivate(object sender, EventArgs e)
        {
            IWindow window = sender as IWindow;
            if (window != null)
            {
                // Unlike activation, a missing control on deactivation raises an exception instead
                // of being skipped.
                RunnableMappingEditorControl control = window.Content.Controls[window.Name] as RunnableMappingEditorControl;

                if (control != null)
                {
                    control.DisconnectGuiCommands();
                }
                else
                {
                    throw new InvalidOperationException("Can't deactivate editor commands!");
                }
            }
        }

        /// <summary>
        /// MDI Window closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RunnableMappingEditorMdiWindowClosed(object sender, EventArgs e)
        {
            var window = sender as IWindow;
            if (window != null)
            {
                // This runs only while the handler is still attached, which means the user closed
                // the window. A close started by RemoveEditor unhooks this handler first.
                var control = window.Content.Controls[window.Name] as RunnableMappingEditorControl;

                if (control != null)
                {
                    this.RemoveEditor(control);
                }
                else
                {
                    throw new InvalidOperationException("Can't remove editor from opened editors list!");
                }
            }
        }

        /// <summary>
        /// update all editor captions
        /// </summary>
        private void updateAllEditorCaptions()
        {
            // Only Caption is set inside the loop, so the dictionary is not modified while its
            // keys are enumerated.
            foreach (EcuConfiguration ecuConfig in openedWindows.Keys)
            {
                IWindow window = openedWindows[ecuConfig];
                if (window != null)
                {
                    window.Caption = getEditorCaption(ecuConfig);
                }
            }
        }

        /// <summary>
        /// Generate editor caption
        /// </summary>
        /// <param name="ecuConfig"></param>
        /// <returns></returns>
        private string getEditorCaption(EcuConfiguration ecuConfig)
        {
            // Joins system, ECU and configuration names; for example, system "Sys", ECU "Ecu1" and
            // configuration "Cfg" give "Sys : Ecu1 : Cfg". The cast requires Owner to be an
            // EcuInstanceValue.
            return ecuConfig.OwnerSystemValue.Name + " : " + ((EcuInstanceValue)ecuConfig.Owner).Name + " : " + ecuConfig.Name;
        }
        #endregion
    }
}
