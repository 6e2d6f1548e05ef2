/*
 * Edits how the runnables of one ECU configuration are mapped onto RTE tasks. The control binds a
 * RunnableMappingEntitiesWrapper to four grids: a task grid whose rows expand into each task's
 * runnables, plus runnable grids for all runnables, unmapped runnables and the runnables of the
 * focused task. The user maps runnables by dragging them onto tasks, unmaps them by dropping them
 * back on a runnable grid or through context commands and the Delete key, and reorders them with
 * the up and down buttons. Property changes from the ECU and module configurations either rebuild
 * the data source or lock the editor until Refresh is clicked. The static AvoidRefresh flag is
 * raised around the control's own edits so those changes are ignored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using torneTec.SystemDesk.Components.RunnableMappingEditor.Messages;
using torneTec.SystemDesk.Components.RunnableMappingEditor.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DialogFoundation.ComplexControls;
using torneTec.SystemDesk.Entities.EcuConfigurations;

namespace torneTec.SystemDesk.Components.RunnableMappingEditor.Internal
{
    /// <summary>
    /// The editor control of the Runnable Mapping Editor.
    /// </summary>
    public partial class RunnableMappingEditorControl : BaseComplexUserControl, ISupportContextMenu
    {
        #region Member variables

        /// <summary>
        /// Lock flag. OnEcuConfigurationPropertyChanged sets it when an outside change arrives
        /// while auto refresh is off, and RefreshDataSource clears it. While it is set, the mouse,
        /// drag, button and command handlers return early and the move buttons stay disabled.
        /// </summary>
        private bool blockInput;

        /// <summary>
        /// Backing value of <see cref="AvoidRefresh"/>.
        /// </summary>
        public static bool avoidRefresh = false;

        #region INTERNAL MEMBERS

        /// <summary>
        /// Replaced by each RefreshDataSource call. The module-configuration PropertyChanged
        /// handlers are attached to the wrapper held here, so the field must not be swapped without
        /// unregistering first.
        /// </summary>
        private RunnableMappingEntitiesWrapper entitiesWrapper;

        /// <summary>
        /// Supplies RpBarKeeper, used for context menus and GUI commands, and RpOSBuilder, used for
        /// default mapping generation. Handlers that need either one return early when it is null.
        /// </summary>
        private RunnableMappingEditorPart parentEditorPart;

        /// <summary>
        /// Filled on a right click or by the Delete key. The same list instance is passed as the
        /// context to CreateContextMenu, and OnModifyContextMenu recognises it by reference. For
        /// that reason the list is only cleared and refilled, never reassigned.
        /// </summary>
        private List<IRunnableWrapper> selectedRunnableWrappers;
        /// <summary>
        /// True when at least one collected runnable currently has an RteTaskWrapper.
        /// OnModifyContextMenu copies this into the Enabled state of the unmap command.
        /// </summary>
        private bool isUnmapCommandAvailable;

        /// <summary>
        /// Detail views, one per expanded task, that have raised SelectionChanged while focused.
        /// The control clears the selection of all but one of them, so a multi-selection never
        /// spans two tasks.
        /// </summary>
        private List<GridView> taskRunnableViews = new List<GridView>();

        /// <summary>
        /// Hit info from the last mouse press on a row. MouseMove uses it as the drag origin and
        /// nulls it once a drag starts, so one press starts at most one drag.
        /// </summary>
        private GridHitInfo mouseDownHitInfo;

        /// <summary>
        /// Set only while DoDragDrop runs. The drag handlers refuse any drop while it is null and
        /// use it to find the view the runnables came from.
        /// </summary>
        private GridView senderGridView;

        /// <summary>
        /// Tasks collected by CollectSelectedTasks from the task grid selection. The delete command
        /// removes exactly these tasks.
        /// </summary>
        private List<IRteTaskWrapper> currentTaskWrappers = new List<IRteTaskWrapper>();

        /// <summary>
        /// Clipboard format for dragged runnables. A new Guid is generated for each instance, so
        /// runnables dragged from another editor instance are not present in this format and are
        /// rejected here.
        /// </summary>
        private string editorFormat =
            "CF_" + typeof (IRunnableWrapper) + "_" + Guid.NewGuid().ToString();

        /// <summary>
        /// Chooses how an outside change is handled. OnModifyContextMenu sets it to true, so
        /// changes made through a context command rebuild the view at once. Mouse moves in the
        /// grids and RefreshDataSource set it to false, so other changes lock the editor instead.
        /// </summary>
        private bool autoRefreshForPropertyChanges;

        /// <summary>
        /// Context commands created lazily by ConnectGuiCommands. They stay null until that method
        /// has run with a parent that has an RpBarKeeper.
        /// </summary>
        private IGuiCommand unmapFromTaskGuiCommand;
        private IGuiCommand mapToNewTaskGuiCommand;
        private IGuiCommand addNewTaskGuiCommand;
        private IGuiCommand deleteTaskGuiCommand;

        #endregion

        #endregion

        /// <summary>
        /// Gets or sets the value if refresh of views will be performed in Editor.
        /// </summary>
        public static bool AvoidRefresh
        {
            // The backing field is static, so setting this from any instance suppresses refreshes
            // in every RunnableMappingEditorControl until it is cleared again.
            get
            {
                return avoidRefresh;
            }

            set
            {
                avoidRefresh = value;
            }
        }

        /// <summary>
        /// Gets the binding source of the tasks.
        /// </summary>
        public torneTec.SystemDesk.DialogFoundation.DialogUtilities.CommonBindingSource CommonBindingSourceTasks
        {
            // This binding source holds the entities wrapper as its DataSource after
            // RefreshDataSource, with DataMember "RteTaskWrappers" set in the designer.
            get
            {
                return this.commonBindingSourceTasks;
            }
        }

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="RunnableMappingEditorControl"/> class.
        /// </summary>
        /// <param name="ecuConfiguration">The referenced <see cref="EcuConfiguration"/>.</param>
        /// <param name="parentEditorPart">The parent editor part.</param>
        public RunnableMappingEditorControl(EcuConfiguration ecuConfiguration, RunnableMappingEditorPart parentEditorPart)
        {
            // Must run first, because every grid, binding source and column used below is created
            // here.
            InitializeComponent();

            this.parentEditorPart = parentEditorPart;

            // The All and Unmapped grids share one binding source. This filter on the hidden
            // IsMapped column is what limits the Unmapped grid to rows that are not yet mapped.
            this.colIsMapped.FilterInfo = new ColumnFilterInfo("IsMapped = false");

            this.selectedRunnableWrappers = new List<IRunnableWrapper>();

            // entitiesWrapper is still null at this point, so RefreshDataSource reads no earlier
            // wrapper. It builds the wrapper from the given configuration, binds it and attaches
            // the module-configuration handlers.
            this.RefreshDataSource(ecuConfiguration);

            this.parentEditorPart.RemoveEditor(this);

            // Requires the wrapper that RefreshDataSource just created. Disconnect removes this
            // subscription again.
            this.entitiesWrapper.EcuConfiguration.PropertyChanged += OnEcuConfigurationPropertyChanged;
            // RefreshDataSource has already registered the module configurations' handlers.
            this.CheckEcuConfiguration(this.entitiesWrapper, true);

            // The splitter is centred on the first idle tick, once layout has given the control
            // its real width. The handler unsubscribes itself.
            Application.Idle += this.AdjustSplitterPosition;

            // Reads EntitiesWrapper.IsTornetecRteConfiguration, so it must follow
            // RefreshDataSource.
            this.InitializeComboBoxes();
        }

        #endregion

        #region ISupportContextMenu Implementation

        /// <summary>
        /// Implementation of the <see cref="ISupportContextMenu" /> interface.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="defaultGuiCommands">The <see cref="IDefaultGuiCommands" /> to use.</param>
        /// <param name="context">The context object.</param>
        /// <param name="point">The mouse position.</param>
        public void OnGetDefaultGuiCommand(object sender, IDefaultGuiCommands defaultGuiCommands, object context, Point point)
        {
        }

        /// <summary>
        /// Implementation of the <see cref="ISupportContextMenu" /> interface.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="contextMenuItems">The <see cref="IContextMenuItems" /> to use.</param>
        /// <param name="context">The context object.</param>
        /// <param name="point">The mouse position.</param>
        public void OnModifyContextMenu(object sender, IContextMenuItems contextMenuItems, object context, Point point)
        {
            // The menu items depend on the context that the mouse handlers passed to
            // CreateContextMenu. A List<IOsTask> from a task row gives Delete and Add. The task
            // view itself from the group panel gives Add only. The selectedRunnableWrappers list
            // from a runnable row gives Map to new task and Unmap.
            if (contextMenuItems != null)
            {
                if (context is List<IOsTask>)
                {
                    contextMenuItems.CreateOrGetStandardMenuItem("DeleteTaskMenuItem",
                        100000,
                        this.deleteTaskGuiCommand);

                    contextMenuItems.CreateOrGetStandardMenuItem("AddNewTaskMenuItem",
                        200000,
                        this.addNewTaskGuiCommand);
                }
                else if (context == this.gridViewTasks)
                {
                    contextMenuItems.CreateOrGetStandardMenuItem("AddNewTaskMenuItem", 100000,
                        this.addNewTaskGuiCommand);
                }
                else if (context == this.selectedRunnableWrappers)
                {
                    contextMenuItems.CreateOrGetStandardMenuItem("MapToNewTaskMenuItem",
                        200000,
                        this.mapToNewTaskGuiCommand);

                    contextMenuItems.CreateOrGetStandardMenuItem("UnmapFromTaskMenuItem",
                        300000,
                        this.unmapFromTaskGuiCommand);

                    // Unmap is offered as enabled only when at least one selected runnable is
                    // already mapped to a task.
                    this.unmapFromTaskGuiCommand.Enabled = this.isUnmapCommandAvailable;
                }
            }
            // Set even when no items were passed. Once a context menu has been built, the next
            // relevant property change, typically caused by the chosen command, rebuilds the view
            // directly instead of locking the editor.
            this.autoRefreshForPropertyChanges = true;
        }
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or sets the entities wrapper.
        /// </summary>
        /// <value>The entities wrapper.</value>
        internal RunnableMappingEntitiesWrapper EntitiesWrapper
        {
            get
            {
                return this.entitiesWrapper;
            }

            // Only swaps the reference. RefreshDataSource unregisters the handlers before calling
            // this and registers them after, and callers elsewhere must keep that pairing.
            set
            {
                this.entitiesWrapper = value;
            }
        }
        #endregion

        #region METHODS


        /// <summary>
        /// Adjusts the splitter position.
        /// </summary>
        internal void AdjustSplitterPosition(object sender, EventArgs e)
        {
            // Unsubscribed first so the centring happens only once and later idle ticks leave a
            // splitter the user has moved alone.
            Application.Idle -= this.AdjustSplitterPosition;
            // Half of the width left after the splitter bar, computed with a shift. For example, a
            // client width of 605 and a bar width of 5 give 600 >> 1 = 300.
            this.splitContainerControl1.SplitterPosition = (this.splitContainerControl1.ClientSize.Width - this.splitContainerControl1.SplitterBounds.Width) >> 1;
        }


        private void Connect()
        {

        }


        /// <summary>
        /// Disconnects the editor from underlying services.
        /// </summary>
        internal void Disconnect()
        {
            // Counterpart of the subscriptions made in the constructor and in
            // RegisterPropertyChangeEventHandler. It detaches this control from the ECU
            // configuration and from the module configurations of the current wrapper.
            this.entitiesWrapper.EcuConfiguration.PropertyChanged -= OnEcuConfigurationPropertyChanged;
            this.UnregisterPropertyChangeEventHandler();
        }
#region GuiCommands

        /// <summary>
        /// Fetches the four context commands from the parent's bar keeper, enables them and
        /// attaches their handlers. It does nothing without a parent or RpBarKeeper. Each call adds
        /// the handlers again, so calls should be paired with DisconnectGuiCommands.
        /// </summary>
        internal void ConnectGuiCommands()
        {
            if (this.parentEditorPart != null && this.parentEditorPart.RpBarKeeper != null)
            {
                if (this.unmapFromTaskGuiCommand == null)
                {
                    // The command is requested under a fixed key together with resource strings
                    // for its text, tooltip and description. Once stored, the field is reused on
                    // later calls.
                    this.unmapFromTaskGuiCommand = this.parentEditorPart.RpBarKeeper.GuiCommands.
                        CreateOrGetContextCommand("UnmapFromTaskGuiCommand",
                        Resources.UnmapFromTaskString,
                        Resources.UnmapFromTaskToolTip,
                        Resources.UnmapFromTaskDescription,
                        23,
                        null,
                        Keys.None);
                }

                // Guarded separately because the request above may leave the field null.
                if (this.unmapFromTaskGuiCommand != null)
                {
                    this.unmapFromTaskGuiCommand.Enabled = true;
                    this.unmapFromTaskGuiCommand.PrimaryEventHandler += this.UnmapFromTaskGuiCommandPrimaryEventHandler;
                }

                if (this.mapToNewTaskGuiCommand == null)
                {
                    this.mapToNewTaskGuiCommand = this.parentEditorPart.RpBarKeeper.GuiCommands.
                        CreateOrGetContextCommand("MapToNewTaskGuiCommand",
                        Resources.MapToNewTaskString,
                        Resources.MapToNewTaskToolTip,
                        Resources.MapToNewTaskDescription,
                        23,
                        null,
                        Keys.None);
                }

                if (this.mapToNewTaskGuiCommand != null)
                {
                    this.mapToNewTaskGuiCommand.Enabled = true;
                    this.mapToNewTaskGuiCommand.PrimaryEventHandler += this.MapToNewTaskGuiCommandPrimaryEventHandler;
                }

                if (this.addNewTaskGuiCommand == null)
                {
                    this.addNewTaskGuiCommand = this.parentEditorPart.RpBarKeeper.GuiCommands.
                        CreateOrGetContextCommand("AddNewTaskGuiCommand",
                        Resources.AddNewTaskString,
                        Resources.AddNewTaskToolTip,
                        Resources.AddNewTaskDescription,
                        23,
                        null,
                        Keys.None);
                }

                if (this.addNewTaskGuiCommand != null)
                {
                    this.addNewTaskGuiCommand.Enabled = true;
                    this.addNewTaskGuiCommand.PrimaryEventHandler += this.AddNewTaskGuiCommandPrimaryEventHandler;
                }

                if (this.deleteTaskGuiCommand == null)
                {
                    this.deleteTaskGuiCommand = this.parentEditorPart.RpBarKeeper.GuiCommands.
                        CreateOrGetContextCommand("DeleteTaskGuiCommand",
                        Resources.DeleteTaskString,
                        Resources.DeleteTaskToolTip,
                        Resources.DeleteTaskDescription,
                        23,
                        null,
                        Keys.None);
                }

                if (this.deleteTaskGuiCommand != null)
                {
                    this.deleteTaskGuiCommand.Enabled = true;
                    this.deleteTaskGuiCommand.PrimaryEventHandler += this.DeleteTaskGuiCommandPrimaryEventHandler;
                }
            }
        }

        /// <summary>
        /// Detaches only the handlers. The command objects stay in their fields and are reused by
        /// the next ConnectGuiCommands call.
        /// </summary>
        internal void DisconnectGuiCommands()
        {
            if (this.unmapFromTaskGuiCommand != null)
            {
                this.unmapFromTaskGuiCommand.PrimaryEventHandler -= this.UnmapFromTaskGuiCommandPrimaryEventHandler;
            }

            if (this.mapToNewTaskGuiCommand != null)
            {
                this.mapToNewTaskGuiCommand.PrimaryEventHandler -= this.MapToNewTaskGuiCommandPrimaryEventHandler;
            }

            if (this.addNewTaskGuiCommand != null)
            {
                this.addNewTaskGuiCommand.PrimaryEventHandler -= this.AddNewTaskGuiCommandPrimaryEventHandler;
            }

            if (this.deleteTaskGuiCommand != null)
            {
                this.deleteTaskGuiCommand.PrimaryEventHandler -= this.DeleteTaskGuiCommandPrimaryEventHandler;
            }
        }

#endregion


        #region Private methdos

        /// <summary>
        /// Returns at once when no wrapper exists yet, as on the first RefreshDataSource call from
        /// the constructor.
        /// </summary>
        private void UnregisterPropertyChangeEventHandler()
        {
            if(this.entitiesWrapper == null)
                return;
            
            // Unregister from property changes to allow clean disconnect if component is updated.
            if (null != this.entitiesWrapper.OSModuleConfiguration)
            {
                // The module configurations share the ECU handler.
                // OnEcuConfigurationPropertyChanged tells the senders apart by type and property
                // name.
                this.entitiesWrapper.OSModuleConfiguration.PropertyChanged -= OnEcuConfigurationPropertyChanged;
            }

            if (null != this.entitiesWrapper.RteModuleConfiguration)
            {
                this.entitiesWrapper.RteModuleConfiguration.PropertyChanged -= OnEcuConfigurationPropertyChanged;
            }

            if (null != this.entitiesWrapper.SchMConfiguration)
            {
                this.entitiesWrapper.SchMModuleConfiguration.PropertyChanged -= OnEcuConfigurationPropertyChanged;
            }
        }

        /// <summary>
        /// Mirror of UnregisterPropertyChangeEventHandler. It attaches the same handler to
        /// whichever module configurations the current wrapper has.
        /// </summary>
        private void RegisterPropertyChangeEventHandler()
        {
            if(this.entitiesWrapper == null)
                return;

            // Register for property changes of the module configurations.
            if (null != this.entitiesWrapper.OSModuleConfiguration)
            {
                this.entitiesWrapper.OSModuleConfiguration.PropertyChanged += OnEcuConfigurationPropertyChanged;
            }

            if (null != this.entitiesWrapper.RteModuleConfiguration)
            {
                this.entitiesWrapper.RteModuleConfiguration.PropertyChanged += OnEcuConfigurationPropertyChanged;
            }

            if (null != this.entitiesWrapper.SchMConfiguration)
            {
                this.entitiesWrapper.SchMModuleConfiguration.PropertyChanged += OnEcuConfigurationPropertyChanged;
            }
        }



        /// <summary>
        /// Rebuilds everything from the current ECU configuration. This also lifts the lock that an
        /// outside change applied.
        /// </summary>
        private void editorStatusInfoControl_RefreshClicked(object sender, EventArgs e)
        {
            this.RefreshDataSource();
        }

        /// <summary>
        /// Called with a configuration only from the constructor. Otherwise it reuses the
        /// configuration of the current wrapper.
        /// </summary>
        private void RefreshDataSource(EcuConfiguration ecuConfiguration = null)
        {
            // Both flags are reset so the rebuild starts clean. The next outside change will
            // therefore lock the editor unless a context menu is opened first.
            AvoidRefresh = false;
            autoRefreshForPropertyChanges = false;
            // A null argument with an existing wrapper reuses that wrapper's configuration. In
            // every other case the argument is used as given.
            ecuConfiguration = ecuConfiguration == null && this.entitiesWrapper != null
                ? this.entitiesWrapper.EcuConfiguration
                : ecuConfiguration;

            // Detaches from the old wrapper's module configurations before replacing it, otherwise
            // they would keep calling into this control.
            this.UnregisterPropertyChangeEventHandler();
            // Create new data source.
            this.EntitiesWrapper = new RunnableMappingEntitiesWrapper(this.parentEditorPart, ecuConfiguration);
            this.EntitiesWrapper.UpdateRunnableMappingEntities();
            this.RegisterPropertyChangeEventHandler();

            // Reset EditorStatusInfo control.
            this.editorStatusInfoControl.StatusText = string.Empty;

            // Undoes every part of the lock that OnEcuConfigurationPropertyChanged applies: input
            // flag, editing, enabled grids and the generate button.
            this.blockInput = false;
            this.gridViewTasks.OptionsBehavior.Editable = true;

            this.gridControlRunnables.Enabled = true;
            this.gridControlTasks.Enabled = true;
            this.gridControlRunnablesUnmapped.Enabled = true;
            this.gridControlRunnablesOfTask.Enabled = true;
            this.buttonGenerateMappings.Enabled = true;

            // Recomputes the move buttons from the task view's selection. This keeps them disabled
            // while the input lock is set and nothing is selected.
            this.UpdateUpDownButtonState(this.gridViewTasks);

            // Link the list of task wrappers to the gridControls.
            this.commonBindingSourceTasks.DataSource = this.commonBindingSourceRunnables.DataSource = this.EntitiesWrapper;
            // Called by hand so that the "of task" grid and its tab caption follow the focused
            // task right after rebinding.
            this.gridViewTasks_FocusedRowChanged(this, new FocusedRowChangedEventArgs(0, this.gridViewTasks.FocusedRowHandle));

            // Forces all five grid views to reload from the new wrapper.
            this.RefreshViews();
        }

        /// <summary>
        /// Rebuilds currentTaskWrappers from the selected rows of the task grid. Rows that are not
        /// IRteTaskWrapper are skipped, so the list may end up empty.
        /// </summary>
        private void CollectSelectedTasks()
        {
            currentTaskWrappers.Clear();
            foreach (int selectedRow in this.gridViewTasks.GetSelectedRows())
            {

                IRteTaskWrapper task = this.gridViewTasks.GetRow(selectedRow) as IRteTaskWrapper;
                if (task != null)
                {
                    currentTaskWrappers.Add(task);
                }
            }
        }

        /// <summary>
        /// Right clicks on the task grid only. Clicks are ignored while the input lock is set or
        /// without a bar keeper.
        /// </summary>
        private void gridViewTasks_MouseDown(object sender, MouseEventArgs e)
        {
            if (!(sender is GridView) || e.Button != MouseButtons.Right || blockInput)
            {
                return;
            }
            if (this.parentEditorPart == null || this.parentEditorPart.RpBarKeeper == null)
            {
                return;
            }

            // First focus this control.
            this.Focus();

            var view = (GridView)sender;

            // Clicks outside any valid hit area are ignored.
            GridHitInfo hi = view.CalcHitInfo(e.Location);
            if (!hi.IsValid)
            {
                return;
            }
            // A right click on a task row keeps an existing multi-selection that contains the
            // clicked row. Otherwise it selects just that row.
            if (hi.InRow)
            {
                SelectSingleRowInGridView(view, hi.RowHandle);

                this.CollectSelectedTasks();

                if (currentTaskWrappers.Count > 0)
                {
                    // A new list of the tasks' OSTask objects is passed as the context.
                    // OnModifyContextMenu recognises it by its List<IOsTask> type and offers
                    // delete and add.
                    IContextMenu contextMenu = this.parentEditorPart.RpBarKeeper.ContextMenuHelper.CreateContextMenu(this, hi.HitPoint, currentTaskWrappers.ConvertAll(item => item.OSTask));
                    if (contextMenu != null)
                    {
                        contextMenu.Show(view.GridControl, hi.HitPoint);
                    }
                }
            }
            else if (hi.HitTest == GridHitTest.GroupPanel)
            {
                // The task view itself is passed as the context, which yields only the add-task
                // item.
                IContextMenu contextMenu = this.parentEditorPart.RpBarKeeper.ContextMenuHelper.CreateContextMenu(this, hi.HitPoint, this.gridViewTasks);
                if (contextMenu != null)
                {
                    contextMenu.Show(view.GridControl, hi.HitPoint);
                }
            }
        }

        /// <summary>
        /// Unlike gridViewRunnables_MouseDown, this keeps every selected runnable without the
        /// CanMappedRunnable check. It is used for the task detail views and the Delete key.
        /// </summary>
        private void CollectSelectedRunnables(GridView view)
        {
            selectedRunnableWrappers.Clear();
            this.isUnmapCommandAvailable = false;
            foreach (int selectedRow in view.GetSelectedRows())
            {

                IRunnableWrapper runnable = view.GetRow(selectedRow) as IRunnableWrapper;
                if (runnable != null)
                {
                    selectedRunnableWrappers.Add(runnable);

                    if (runnable.RteTaskWrapper != null)
                    {
                        this.isUnmapCommandAvailable = true;
                    }
                }
            }


        }
        /// <summary>
        /// Handles presses in a task's runnable detail view. A right click opens the runnable
        /// context menu. Any press on a row is recorded as a possible drag start.
        /// </summary>
        private void gridViewTaskRunnables_MouseDown(object sender, MouseEventArgs e)
        {
            if (!(sender is GridView) || this.parentEditorPart == null || this.parentEditorPart.RpBarKeeper == null || blockInput)
            {
                return;
            }

            // First focus this control.
            this.Focus();

            var view = (GridView)sender;

            // Also focus the GridView as the context menu will relate to 
            // the focused GridView.
            view.Focus();

            // Presses that are not on a row neither open a menu nor start a drag.
            GridHitInfo hi = view.CalcHitInfo(e.Location);
            if (!hi.IsValid || !hi.InRow)
            {
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                SelectSingleRowInGridView(view, hi.RowHandle);

                this.CollectSelectedRunnables(view);

                if (selectedRunnableWrappers.Count > 0)
                {
                    // The shared selectedRunnableWrappers list is passed as the context, which
                    // gives map-to-new-task and unmap in OnModifyContextMenu.
                    IContextMenu contextMenu = this.parentEditorPart.RpBarKeeper.ContextMenuHelper.CreateContextMenu(this, hi.HitPoint, selectedRunnableWrappers);

                    if (contextMenu != null)
                    {
                        contextMenu.Show(view.GridControl, hi.HitPoint);
                    }
                }
            }
            else if (view.SelectedRowsCount == 0 && !view.IsRowSelected(hi.RowHandle))
            {
                view.SelectRow(hi.RowHandle);
            }
            // Stored even after a right click. MouseMove still only starts a drag while the left
            // button is held.
            this.mouseDownHitInfo = hi;
        }

        /// <summary>
        /// Same flow as gridViewTaskRunnables_MouseDown, for the All, Unmapped and Of-task grids.
        /// </summary>
        private void gridViewRunnables_MouseDown(object sender, MouseEventArgs e)
        {
            if (!(sender is GridView) || this.parentEditorPart == null || this.parentEditorPart.RpBarKeeper == null || blockInput)
            {
                return;
            }

            // First focus this control.
            this.Focus();

            var view = (GridView) sender;

            GridHitInfo hi = view.CalcHitInfo(e.Location);
            if (!hi.IsValid || !hi.InRow)
            {
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                SelectSingleRowInGridView(view, hi.RowHandle);

                selectedRunnableWrappers.Clear();
                this.isUnmapCommandAvailable = false;
                foreach (int selectedRow in view.GetSelectedRows())
                {

                    IRunnableWrapper runnable = view.GetRow(selectedRow) as IRunnableWrapper;
                    // Drops runnables whose required module configurations are missing, so the
                    // menu commands only touch runnables that can be mapped. If every row is
                    // dropped, no menu appears.
                    if (runnable != null && this.CanMappedRunnable(this.entitiesWrapper, runnable))
                    {
                        selectedRunnableWrappers.Add(runnable);

                        if (runnable.RteTaskWrapper != null)
                        {
                            this.isUnmapCommandAvailable = true;
                        }
                    }
                }
                if (selectedRunnableWrappers.Count > 0)
                {
                    IContextMenu contextMenu = this.parentEditorPart.RpBarKeeper.ContextMenuHelper.CreateContextMenu(this, hi.HitPoint, selectedRunnableWrappers);

                    if (contextMenu != null)
                    {
                        contextMenu.Show(view.GridControl, hi.HitPoint);
                    }
                }
            }
            else if (view.SelectedRowsCount == 0 && !view.IsRowSelected(hi.RowHandle))
            {
                view.SelectRow(hi.RowHandle);
            }
            this.mouseDownHitInfo = hi;
        }

        /// <summary>
        /// A row that is already selected keeps the whole multi-selection, so a right click acts on
        /// all selected rows. Otherwise the selection is reduced to this row and focus moves to it.
        /// </summary>
        private static void SelectSingleRowInGridView(GridView view, int rowHandle)
        {
            if (!view.IsRowSelected(rowHandle))
            {
                view.ClearSelection();
                view.SelectRow(rowHandle);
                view.FocusedRowHandle = rowHandle;
                view.GetSelectedRows();
            }
        }

        /// <summary>
        /// Starts dragging the selected runnables out of a task's detail view once the pointer
        /// leaves the system drag threshold around the press point.
        /// </summary>
        private void gridViewTaskRunnables_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Any mouse movement turns automatic refresh off. An outside change that follows
                // will lock the editor rather than rebuild it.
                autoRefreshForPropertyChanges = false;
                if (!(sender is GridView) || e.Button != MouseButtons.Left || this.mouseDownHitInfo == null || blockInput)
                {
                    return;
                }

                var view = (GridView) sender;

                // The threshold rectangle is centred on the press point. With a DragSize of 4 by 4
                // and a press at (100, 50), it covers x 98 to 101 and y 48 to 51, and moves inside
                // it start no drag.
                Size dragSize = SystemInformation.DragSize;
                var dragRect = new Rectangle(this.mouseDownHitInfo.HitPoint.X - (dragSize.Width >> 1),
                    this.mouseDownHitInfo.HitPoint.Y - (dragSize.Height >> 1),
                    dragSize.Width, dragSize.Height);

                if (dragRect.Contains(e.Location))
                {
                    return;
                }

                // Cleared before dragging so the same press cannot start a second drag.
                this.mouseDownHitInfo = null;

                IDataObject dataObject = this.GetDataObject(view);
                if (dataObject != null)
                {
                    // DoDragDrop blocks until the drop or cancel, so senderGridView names the
                    // source view for exactly the duration of the drag.
                    this.senderGridView = view;
                    view.GridControl.DoDragDrop(dataObject,
                        DragDropEffects.All);
                    this.senderGridView = null;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same drag start logic for the All, Unmapped and Of-task grids.
        /// gridControlRunnables_DragOver uses senderGridView to refuse a drop back onto the source
        /// view.
        /// </summary>
        private void gridViewRunnables_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                autoRefreshForPropertyChanges = false;
                if (!(sender is GridView) || e.Button != MouseButtons.Left || this.mouseDownHitInfo == null || blockInput)
                {
                    return;
                }

                var view = (GridView) sender;

                Size dragSize = SystemInformation.DragSize;
                var dragRect = new Rectangle(this.mouseDownHitInfo.HitPoint.X - (dragSize.Width >> 1),
                    this.mouseDownHitInfo.HitPoint.Y - (dragSize.Height >> 1),
                    dragSize.Width, dragSize.Height);

                if (dragRect.Contains(e.Location))
                {
                    return;
                }

                this.mouseDownHitInfo = null;

                IDataObject dataObject = this.GetDataObject(view);
                if (dataObject != null)
                {
                    this.senderGridView = view;
                    view.GridControl.DoDragDrop(dataObject,
                        DragDropEffects.All);
                    this.senderGridView = null;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns null, and so starts no drag, when nothing is selected or no selected row is a
        /// RunnableWrapper or MainFunctionWrapper.
        /// </summary>
        private IDataObject GetDataObject(GridView view)
        {
            if (view == null || view.SelectedRowsCount < 1)
            {
                return null;
            }

            // The payload is a List<IRunnableWrapper>. Both drop handlers cast it back to exactly
            // this type, so the type must stay.
            var runnableWrappers = new List<IRunnableWrapper>(view.SelectedRowsCount);

            object row;
            foreach (int i in view.GetSelectedRows())
            {
                row = view.GetRow(i);
                if (row is RunnableWrapper)
                {
                    runnableWrappers.Add(row as RunnableWrapper);
                }
                else if (row is MainFunctionWrapper)
                {
                    runnableWrappers.Add(row as MainFunctionWrapper);
                }
            }

            if (runnableWrappers.Count <= 0)
            {
                return null;
            }
            // Stored under this instance's private format, which both DragOver handlers check for.
            return new DataObject(this.editorFormat, runnableWrappers);
        }

        /// <summary>
        /// Rebinds the "of task" grid to the task under focus. When focus is not on a task row, the
        /// source becomes null.
        /// </summary>
        private void gridViewTasks_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {

            var rteTaskWrapper = this.gridViewTasks.GetRow(e.FocusedRowHandle) as RteTaskWrapper;
            this.commonBindingSourceRunnablesOfTask.DataSource = rteTaskWrapper; 

                // Restores the RunnableWrappers member only when it is empty and a task is bound.
                if (rteTaskWrapper != null &&
                    string.IsNullOrEmpty(this.commonBindingSourceRunnablesOfTask.DataMember))
                {
                    this.commonBindingSourceRunnablesOfTask.DataMember = "RunnableWrappers";
                }

                  
                // The caption resource is a format string filled with the task name. Without a
                // task it is shown unformatted.
                this.tabPageOfTask.Text = rteTaskWrapper == null ? Resources.RunnablesOfTaskTabpageCaption : string.Format(Resources.RunnablesOfTaskTabpageCaption, rteTaskWrapper.Name);
                // Clears the selection in every known detail view, so the move buttons start over
                // when focus moves to another task.
                foreach (var gridView in this.taskRunnableViews)
                {
                    gridView.ClearSelection();
                }

    }

        /// <summary>
        /// Disables both move buttons while locked, without a view or without a selection.
        /// Otherwise it enables them, then turns off Up if any selected row is the first and Down
        /// if any is the last. For example, with 5 rows, a selection of {0, 2} leaves only Down
        /// enabled and {4} leaves only Up enabled.
        /// </summary>
        private void UpdateUpDownButtonState(GridView view)
        {
            if (this.blockInput || view == null || view.SelectedRowsCount < 1)
            {
                this.buttonMoveUp.Enabled = false;
                this.buttonMoveDown.Enabled = false;
                return;
            }

            this.buttonMoveUp.Enabled = true;
            this.buttonMoveDown.Enabled = true;

            int[] selectedRow = view.GetSelectedRows();
            foreach (int row in selectedRow)
            {
                if (row == 0)
                {
                    this.buttonMoveUp.Enabled = false;
                }
                if (row == view.RowCount - 1)
                {
                    this.buttonMoveDown.Enabled = false;
                }
            }
        }

        private void gridViewTaskRunnables_GotFocus(object sender, EventArgs e)
        {
            this.UpdateUpDownButtonState(sender as GridView);
        }

        /// <summary>
        /// Only the focused detail view counts. It is remembered, the buttons follow its selection,
        /// and the selections in other tasks' detail views are cleared.
        /// </summary>
        private void gridViewTaskRunnables_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var view = sender as GridView;
            if (view == null || !view.IsFocusedView)
            {
                return;
            }

            if (!this.taskRunnableViews.Contains(view))
            {
                this.taskRunnableViews.Add(view);
            }

            this.UpdateUpDownButtonState(view);

            this.RestrictMultiSelectToOneTask(view);
        }

        /// <summary>
        /// AvoidRefresh is raised so the configuration changes made by OSBuilder do not lock the
        /// editor. The move buttons are disabled for the duration.
        /// </summary>
        private void buttonGenerateMappings_Click(object sender, EventArgs e)
        {
            AvoidRefresh = true;
            UpdateUpDownButtonState(null);
            if (this.parentEditorPart != null
                && this.parentEditorPart.RpOSBuilder != null
                && !blockInput)
            {
                // Set default messagebox result.
                var result = DialogResultCode.Yes;

                var source = this.commonBindingSourceTasks.DataSource as RunnableMappingEntitiesWrapper;

                // The check shows a warning and returns false when the OS or RTE module
                // configuration is missing. The SchM check is skipped here.
                if (source != null && this.CheckEcuConfiguration(source, false))
                {
                    // Ask whether to overwrite before retrieving mappings.
                    if (source.RteTaskWrappers.Count > 0)
                    {
                        var generateRunnableScheduleQuestionMessage = new GenerateRunnableScheduleQuestionMessage();
                        // Confirmation is asked only when tasks already exist, with No as the
                        // default button. With no tasks, the preset Yes lets generation run
                        // without a prompt.
                        result = generateRunnableScheduleQuestionMessage.Submit().SetDefaultButton(DialogResultCode.No).Display().DialogResult;
                    }


                    if (result == DialogResultCode.Yes)
                    {
                        // Execute the default mapping command of OSBuilder inside the RunnableMappingEditor updating all wrappers interface.
                        this.Cursor = Cursors.WaitCursor;

                        // The second argument is passed as true. After generation the data source
                        // is rebuilt, and that rebuild also clears AvoidRefresh.
                        parentEditorPart.RpOSBuilder.GenerateRunnableSchedule(this.EntitiesWrapper.EcuConfiguration, true);

                        // Refresh data source.
                        editorStatusInfoControl_RefreshClicked(sender, e);
                        this.Cursor = Cursors.Default;
                    }
                }
            }
            // Runs whether or not generation happened, so the grids always reflect the current
            // wrapper.
            RefreshViews();
            AvoidRefresh = false;
        }

        /// <summary>
        /// Acts only when the focused view is a detail clone of gridViewTaskRunnables, that is the
        /// runnables of one expanded task.
        /// </summary>
        private void buttonMoveDown_Click(object sender, EventArgs e)
        {
            if (this.gridControlTasks.FocusedView == null
                || !this.gridControlTasks.FocusedView.IsDetailView
                || this.gridControlTasks.FocusedView.SourceView != this.gridViewTaskRunnables
                || blockInput)
            {
                return;
            }

            var focusedView = this.gridControlTasks.FocusedView as GridView;
            if (focusedView == null)
            {
                return;
            }

            AvoidRefresh = true;

            // List-change events are held back so the binding does not refresh after every single
            // move.
            this.commonBindingSourceTasks.RaiseListChangedEvents = false;

            int[] selectedRows = focusedView.GetSelectedRows();
            // Iterates from the last selected row backwards so that lower rows move first and a
            // block keeps its order. For example, with rows 1 and 2 selected, row 2 goes to 3
            // before row 1 goes to 2.
            for (int i = selectedRows.Length - 1; i > -1; i--)
            {
                var runnableWrapper = focusedView.GetRow(selectedRows[i]) as IRunnableWrapper;
                if (runnableWrapper != null)
                {
                    runnableWrapper.RteTaskWrapper.MoveDown(runnableWrapper);
                }
            }

            this.commonBindingSourceTasks.RaiseListChangedEvents = true;

            focusedView.RefreshData();

            // Reselects the moved rows at their new positions, one row below.
            foreach (int row in selectedRows)
            {
                focusedView.SelectRow(row + 1);
            }

            // Focus follows the move unless it is already on the last row.
            if (focusedView.FocusedRowHandle < focusedView.RowCount - 1)
            {
                focusedView.FocusedRowHandle += 1;
            }

            this.UpdateUpDownButtonState(focusedView);
            AvoidRefresh = false;
        }

        /// <summary>
        /// Mirror of buttonMoveDown_Click, with the same guard on the focused detail view.
        /// </summary>
        private void buttonMoveUp_Click(object sender, EventArgs e)
        {
            if (this.gridControlTasks.FocusedView == null
                || !this.gridControlTasks.FocusedView.IsDetailView
                || this.gridControlTasks.FocusedView.SourceView != this.gridViewTaskRunnables
                || blockInput)
            {
                return;
            }

            var focusedView = this.gridControlTasks.FocusedView as GridView;
            if (focusedView == null)
            {
                return;
            }
            AvoidRefresh = true;
            this.commonBindingSourceTasks.RaiseListChangedEvents = false;

            int[] selectedRows = focusedView.GetSelectedRows();
            // Iterates forwards so the upper rows move first. For example, with rows 2 and 3
            // selected, row 2 goes to 1 before row 3 goes to 2.
            for (int i = 0; i < selectedRows.Length; i++)
            {
                var runnableWrapper = focusedView.GetRow(selectedRows[i]) as IRunnableWrapper;
                if (runnableWrapper != null)
                {
                    runnableWrapper.RteTaskWrapper.MoveUp(runnableWrapper);
                }
            }

            this.commonBindingSourceTasks.RaiseListChangedEvents = true;

            focusedView.RefreshData();

            foreach (int row in selectedRows)
            {
                focusedView.SelectRow(row - 1);
            }

            if (focusedView.FocusedRowHandle > 0)
            {
                focusedView.FocusedRowHandle -= 1;
            }

            this.UpdateUpDownButtonState(focusedView);
            AvoidRefresh = false;
        }
        #region GUICommands

        /// <summary>
        /// Unmaps every collected runnable that has a task. The list comes from the last right
        /// click or from the Delete key.
        /// </summary>
        void UnmapFromTaskGuiCommandPrimaryEventHandler(object sender, EventArgs e)
        {
            AvoidRefresh = true;
            if (this.commonBindingSourceTasks.DataSource is RunnableMappingEntitiesWrapper && !this.blockInput)
            {
                this.commonBindingSourceRunnables.RaiseListChangedEvents = false;
                this.commonBindingSourceRunnablesOfTask.RaiseListChangedEvents = false;

                foreach (var selectedRunnable in this.selectedRunnableWrappers)
                {
                    if (selectedRunnable.RteTaskWrapper != null)
                    {
                        selectedRunnable.RteTaskWrapper.UnmapRunnable(selectedRunnable);
                    }
                }

                this.commonBindingSourceRunnables.RaiseListChangedEvents = true;
                this.commonBindingSourceRunnablesOfTask.RaiseListChangedEvents = true;

                this.RefreshViews();
            }
            AvoidRefresh = false;
        }

        /// <summary>
        /// Creates one new task and moves every collected runnable into it. A runnable that is
        /// already mapped is unmapped from its current task first.
        /// </summary>
        void MapToNewTaskGuiCommandPrimaryEventHandler(object sender, EventArgs e)
        {
            if (!this.blockInput)
            {
                var entitiesWrapper = this.commonBindingSourceTasks.DataSource as RunnableMappingEntitiesWrapper;
                if (entitiesWrapper != null && this.CheckEcuConfiguration(entitiesWrapper))
                {
                    AvoidRefresh = true;
                    this.commonBindingSourceTasks.RaiseListChangedEvents = false;
                    this.commonBindingSourceRunnables.RaiseListChangedEvents = false;
                    this.commonBindingSourceRunnablesOfTask.RaiseListChangedEvents = false;

                    // The new task is created before the loop, so it is added even when the
                    // runnable list is empty.
                    IRteTaskWrapper newRteTaskWrapper = entitiesWrapper.AddTask();
                    foreach (var selectedRunnable in this.selectedRunnableWrappers)
                    {
                        if (selectedRunnable.RteTaskWrapper != null)
                        {
                            selectedRunnable.RteTaskWrapper.UnmapRunnable(selectedRunnable);
                        }
                        newRteTaskWrapper.MapRunnable(selectedRunnable);
                    }

                    this.commonBindingSourceTasks.RaiseListChangedEvents = true;
                    this.commonBindingSourceRunnables.RaiseListChangedEvents = true;
                    this.commonBindingSourceRunnablesOfTask.RaiseListChangedEvents = true;

                    this.RefreshViews();
                    AvoidRefresh = false;

                }
            }
        }

        /// <summary>
        /// Adds an empty task after the OS and RTE configuration check. AvoidRefresh keeps the
        /// resulting change from locking the editor.
        /// </summary>
        void AddNewTaskGuiCommandPrimaryEventHandler(object sender, EventArgs e)
        {
            if (!this.blockInput)
            {
                var entitiesWrapper = this.commonBindingSourceTasks.DataSource as RunnableMappingEntitiesWrapper;
                if (entitiesWrapper != null && this.CheckEcuConfiguration(entitiesWrapper))
                {
                    AvoidRefresh = true;
                    entitiesWrapper.AddTask();
                    this.RefreshViews();
                    AvoidRefresh = false;

                }
            }

        }

        /// <summary>
        /// Deletes every task collected by the last right click on a task row or by Shift+Delete.
        /// Nothing happens when that list is empty.
        /// </summary>
        void DeleteTaskGuiCommandPrimaryEventHandler(object sender, EventArgs e)
        {
            if (!this.blockInput)
            {
                if (this.commonBindingSourceTasks.DataSource is RunnableMappingEntitiesWrapper && this.currentTaskWrappers.Count > 0)
                {
                    AvoidRefresh = true;
                    foreach (var taskToDelete in this.currentTaskWrappers)
                    {
                        ((RunnableMappingEntitiesWrapper) this.commonBindingSourceTasks.DataSource).DeleteTask(taskToDelete);
                    }
                    this.RefreshViews();
                    AvoidRefresh = false;
                }
            }
        }
        #endregion

        #region Tasks List Drag Handling

        /// <summary>
        /// Accepts a drop onto the task grid only for this instance's drag data while not locked.
        /// The module configurations needed by the dragged runnables must also exist.
        /// </summary>
        private void gridControlTasks_DragOver(object sender, DragEventArgs e)
        {
            if (!(sender is GridControl) || this.senderGridView == null ||
                !e.Data.GetDataPresent(this.editorFormat) || blockInput)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            var control = (GridControl)sender;

            Point point = control.PointToClient(new Point(e.X, e.Y));
            var view = control.GetViewAt(point) as GridView;

            var runnableWrappers = e.Data.GetData(this.editorFormat) as List<IRunnableWrapper>;
            if (!this.CanDragDropRunnables(runnableWrappers))
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // Over a task row the drop must hit a row. When the runnables come from a detail view,
            // the row must also not be the task they already belong to.
            if (view.IsDetailView == false)
            {
                GridHitInfo hi = view.CalcHitInfo(point);
                if (hi == null || !hi.IsValid || !hi.InRow)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }

                // SourceRowHandle of a detail view is the handle of its parent task row. A drop
                // back onto that same task is refused.
                if (this.senderGridView.IsDetailView && hi.RowHandle == this.senderGridView.SourceRowHandle)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
            }
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// Maps the dropped runnables onto the task under the cursor. Dropping on a runnable inside
        /// a task's detail view inserts them at that runnable's index. Dropping on a task row
        /// appends them.
        /// </summary>
        private void gridControlTasks_DragDrop(object sender, DragEventArgs e)
        {
           AvoidRefresh = true;
            this.commonBindingSourceTasks.RaiseListChangedEvents = false;
            this.commonBindingSourceRunnablesOfTask.RaiseListChangedEvents = false;
          
            if (!(sender is GridControl) || this.senderGridView == null ||
                !e.Data.GetDataPresent(this.editorFormat) || blockInput)
            {
                return;
            }

            var control = (GridControl)sender;

            Point point = control.PointToClient(new Point(e.X, e.Y));
            var view = control.GetViewAt(point) as GridView;
            GridHitInfo hi = view.CalcHitInfo(point);

            var runnableWrappers = e.Data.GetData(this.editorFormat) as List<IRunnableWrapper>;
            if (hi.IsValid && hi.InRow && runnableWrappers != null)
            {
                RteTaskWrapper targetRteTask = null;
                int runnablePosition = -1;

                // target row is a runnable
                if (view.IsDetailView)
                {
                    // In a detail view, the source row is the task that owns the runnable rows.
                    var row = view.SourceRow;
                    if (row is RteTaskWrapper)
                    {
                        targetRteTask = (RteTaskWrapper)view.SourceRow;
                    }

                    IRunnableWrapper targetRunnable = view.GetRow(hi.RowHandle) as IRunnableWrapper;
                    if (targetRunnable != null && targetRteTask != null)
                    {
                        runnablePosition = targetRteTask.RunnableWrappers.IndexOf(targetRunnable);
                    }
                }
                else // target row is a task
                {
                    targetRteTask = view.GetRow(hi.RowHandle) as RteTaskWrapper;
                }

                if (targetRteTask != null)
                {
                    foreach (var runnableWrapper in runnableWrappers)
                    {
                        // Already mapped runnables, including those from the target task itself,
                        // are unmapped before being mapped again.
                        if (runnableWrapper.IsMapped)
                        {
                            runnableWrapper.RteTaskWrapper.UnmapRunnable(runnableWrapper);
                        }

                        // The position is incremented for each runnable so several dropped
                        // runnables keep their order. For example, dropping A and B at index 2
                        // puts A at 2 and B at 3. If unmapping has shortened the list so the
                        // position is no longer below the count, the runnable is appended.
                        if (runnablePosition > -1 && runnablePosition < targetRteTask.RunnableWrappers.Count)
                        {
                            targetRteTask.MapRunnable(runnableWrapper, runnablePosition++);
                        }
                        else
                        {
                            targetRteTask.MapRunnable(runnableWrapper);
                        }
                    }
                }
            }

            RefreshViews();

            // After a drop into a detail view, the parent task row is collapsed and re-expanded on
            // the next mouse move over the task grid. After a drop onto a task row, this happens
            // at once.
            if (view.IsDetailView)
            {

                var gridView = (GridView)view.ParentView;

                int rowHandle = view.SourceRowHandle;
                if (gridView != null)
                {
                    viewToCollapse = gridView;
                    rowToCollapse = rowHandle;
                }
            }
            else
            {
                view.CollapseMasterRow(hi.RowHandle);
                view.ExpandMasterRow(hi.RowHandle);
            }


            // Events are turned back on before the final refresh so the bound lists report the new
            // mapping.
            this.commonBindingSourceTasks.RaiseListChangedEvents = true;
            this.commonBindingSourceRunnablesOfTask.RaiseListChangedEvents = true;
            view.RefreshData();

            AvoidRefresh = false;
           
        }

        private void RefreshRunnableWrappers(RteTaskWrapper rteTaskWrapper)
        {
            foreach (IRunnableWrapper wrapper in rteTaskWrapper.RunnableWrappers)
            {
                if (!rteTaskWrapper.RunnableWrappers.Contains(wrapper))
                {
                    rteTaskWrapper.RunnableWrappers.Add(wrapper);
                }
            }
        }

        /// <summary>
        /// Reloads every grid view, because a mapping change affects the runnable lists, the task
        /// runnables and the task rows.
        /// </summary>
        private void RefreshViews()
        {

            RefreshView(this.gridViewRunnablesAll);
            RefreshView(this.gridViewRunnablesUnmapped);
            RefreshView(this.gridViewRunnablesOfTask);
            RefreshView(this.gridViewTaskRunnables);
            RefreshView(this.gridViewTasks);
        }

        /// <summary>
        /// BeginUpdate and EndUpdate batch the repaint. The active editor and the current row are
        /// refreshed along with the data.
        /// </summary>
        private void RefreshView(GridView gridView)
        {
            gridView.BeginUpdate();
            gridView.RefreshData();
            gridView.RefreshEditor(true);
            gridView.UpdateCurrentRow();
            gridView.EndUpdate();
        }
#endregion

        #region Runnables List Drag Handling

        /// <summary>
        /// Accepts a drop only when the drag started in a different view than this grid's main
        /// view. Dragging from a task or from another tab works, but dropping back onto the same
        /// grid does not.
        /// </summary>
        private void gridControlRunnables_DragOver(object sender, DragEventArgs e)
        {
            if (!(sender is GridControl) || this.senderGridView == null ||
                !e.Data.GetDataPresent(this.editorFormat) || blockInput)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            var control = (GridControl)sender;

            var view = control.MainView as GridView;
            if (view == null || view == this.senderGridView)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// Dropping on a runnable grid unmaps every dropped runnable that is mapped. The drop
        /// position is not used.
        /// </summary>
        private void gridControlRunnables_DragDrop(object sender, DragEventArgs e)
        {
            AvoidRefresh = true;
            var control = sender as GridControl;

            if (control == null ||
                this.senderGridView == null ||
                !e.Data.GetDataPresent(this.editorFormat) || blockInput)
            {
                return;
            }

            var runnableWrappers = e.Data.GetData(this.editorFormat) as List<IRunnableWrapper>;

            foreach (var runnableWrapper in runnableWrappers)
            {
                if (runnableWrapper.IsMapped)
                {
                    runnableWrapper.RteTaskWrapper.UnmapRunnable(runnableWrapper);
                }
            }

            RefreshViews();
            AvoidRefresh = false;
        }

        #endregion


        /// <summary>
        /// Reacts only to "RunnableMappingAffectorChange" from the ECU configuration and
        /// "LastModifiedUtcTime" from a module configuration. Changes raised while AvoidRefresh is
        /// set come from this control and are ignored.
        /// </summary>
        private void OnEcuConfigurationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ((sender is EcuConfiguration && null != e && "RunnableMappingAffectorChange".Equals(e.PropertyName))
                || (sender is torneTec.SystemDesk.Entities.EcuConfigurations.ModuleConfiguration && null != e && "LastModifiedUtcTime".Equals(e.PropertyName)))
            {
                if (!AvoidRefresh)
                {
                    // Without auto refresh the editor locks its grids and buttons and shows
                    // "Refresh" in the status control. Editing resumes only after
                    // RefreshDataSource runs.
                    if (this.autoRefreshForPropertyChanges == false)
                    {
                        this.editorStatusInfoControl.StatusText = "Refresh";
                        this.gridControlRunnables.Enabled = false;
                        this.gridControlTasks.Enabled = false;
                        this.gridControlRunnablesUnmapped.Enabled = false;
                        this.gridControlRunnablesOfTask.Enabled = false;
                        this.buttonGenerateMappings.Enabled = false;

                        this.UpdateUpDownButtonState(null);
                        this.blockInput = true;
                        this.gridViewTasks.OptionsBehavior.Editable = false;

                        return;
                    }
                    // With auto refresh on, which follows a context-menu command, the data is
                    // rebuilt at once.
                    this.RefreshDataSource();
                }
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Focusing a top-level grid disables the move buttons, which apply only to runnables
        /// inside a task's detail view.
        /// </summary>
        private void gridViewRunnablesAll_GotFocus(object sender, EventArgs e)
        {
            this.UpdateUpDownButtonState(null);
        }

        private void gridViewRunnablesUnmapped_GotFocus(object sender, EventArgs e)
        {
            this.UpdateUpDownButtonState(null);
        }

        private void gridViewRunnablesOfTask_GotFocus(object sender, EventArgs e)
        {
            this.UpdateUpDownButtonState(null);
        }

        private void gridViewTasks_GotFocus(object sender, EventArgs e)
        {
            this.UpdateUpDownButtonState(null);
        }

        /// <summary>
        /// Clears the selection in every remembered detail view except the given one, so a
        /// multi-selection stays within one task.
        /// </summary>
        private void RestrictMultiSelectToOneTask(GridView view)
        {
            foreach (GridView taskRunnableView in this.taskRunnableViews)
            {
                if (!view.Equals(taskRunnableView))
                {
                    taskRunnableView.ClearSelection();
                }
            }
        }

        /// <summary>
        /// Returns false after showing a warning with a link to the ECU configuration when the OS
        /// or RTE module configuration is missing. The optional check fails when any main function
        /// exists without a SchM configuration.
        /// </summary>
        private bool CheckEcuConfiguration(
            RunnableMappingEntitiesWrapper wrapper,
            bool checkSchMConfiguration = false)
        {
            if (wrapper.OSConfiguration == null || wrapper.RteConfiguration == null)
            {
                string ecuLink =
                    MessageForwarder.EncodeParameterLinkInfo("entity", wrapper.EcuConfiguration);
                new MissingRteOrOSModuleConfigWarningMessage(wrapper.EcuConfiguration, ecuLink).Submit().
                    Display();
                return false;
            }

            bool isSchMMapping = wrapper.RunnableWrappers != null &&
                                 wrapper.RunnableWrappers.Any(t => t.IsMainFunction);

            if (checkSchMConfiguration)
            {
                if (isSchMMapping && wrapper.SchMConfiguration == null)
                {
                    string ecuLink =
                        MessageForwarder.EncodeParameterLinkInfo("entity",
                                                                 wrapper.EcuConfiguration);
                    new MissingSchMModuleConfigWarningMessage(wrapper.EcuConfiguration, ecuLink).
                        Submit().Display();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A main function needs a SchM configuration. A runnable needs both the OS and RTE
        /// configurations. A wrapper that is neither is never allowed.
        /// </summary>
        private bool CanMappedRunnable(RunnableMappingEntitiesWrapper wrapper, IRunnableWrapper runnableWrapper)
        {
            // if runnableWrapper IsMainFunction then it can be used are a ShedulerMapping
            return ((wrapper.SchMConfiguration != null) && runnableWrapper.IsMainFunction) ||
                   ((wrapper.OSConfiguration != null && wrapper.RteConfiguration != null) && runnableWrapper.IsRunnable);
        }

        /// <summary>
        /// OS and RTE configurations are always required. A SchM configuration is required in
        /// addition when any dragged item is a main function.
        /// </summary>
        private bool CanDragDropRunnables(List<IRunnableWrapper> runnableWrappers)
        {
            bool isSchMConfiguration = runnableWrappers.Any(t => t.IsMainFunction);

            return runnableWrappers != null
                   && EntitiesWrapper.OSConfiguration != null
                   && EntitiesWrapper.RteConfiguration != null
                   && (isSchMConfiguration ? EntitiesWrapper.SchMConfiguration != null : true);
        }

        /// <summary>
        /// Tooltip provider for the All tab, active only while that tab is selected.
        /// </summary>
        private void toolTipController1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            Point point = e.ControlMousePosition;
            e.Info=GetObjectInfo(point);
    
        }

        /// <summary>
        /// The tooltip object key combines the hit kind and row handle, for example "RowCell3", so
        /// each row region counts as its own tooltip target. Text is set only over the Name column.
        /// Outside rows the method returns null, and no tooltip is shown.
        /// </summary>
        public ToolTipControlInfo GetObjectInfo(Point p)
        {
            GridHitInfo hitInfo = this.gridViewRunnablesAll.CalcHitInfo(p);
        
            if (hitInfo.Column != null && hitInfo.IsValid && hitInfo.InRow)
            {
                object row = this.gridViewRunnablesAll.GetRow(hitInfo.RowHandle);

                if (row != null && row is IRunnableWrapper)
                {
                    IRunnableWrapper rw = (IRunnableWrapper)row;

                    ToolTipControlInfo info = new ToolTipControlInfo();
                    info.Object = hitInfo.HitTest.ToString() + hitInfo.RowHandle.ToString();

                    if (hitInfo.HitTest == GridHitTest.RowCell)
                    {
                        var name = hitInfo.Column.Name;
                        if (name.Equals(@"colName2"))
                        {
                            info.Text = rw.RunnableTooltip;
                            
                        }
                    }
                    return info;
                }
            }
            return null;

        }

        /// <summary>
        /// Tooltip provider for the Of-task tab, active only while that tab is selected.
        /// </summary>
        private void toolTipController3_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            Point point = e.ControlMousePosition;
            e.Info = GetObjectInfoRunnablesOfTasks(point);
        }

        /// <summary>
        /// Tooltip provider for the task grid. It uses whichever view lies under the mouse and
        /// shows a runnable's tooltip anywhere on that runnable's row.
        /// </summary>
        private void toolTipController4_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            var gridControl = e.SelectedControl as GridControl;
            if (gridControl == null)
            {
                return;
            }
            var view = gridControl.GetViewAt(e.ControlMousePosition) as GridView;
            if (view == null)
            {
                return;
            }
            GridHitInfo hi = view.CalcHitInfo(e.ControlMousePosition);
            ToolTipControlInfo info = null;

            if (hi.IsValid && hi.InRow)
            {
                object row = view.GetRow(hi.RowHandle);

                if (row != null && row is IRunnableWrapper)
                {
                    IRunnableWrapper rw = (IRunnableWrapper)row;

                    info = new ToolTipControlInfo();
                    info.Object = hi.HitTest.ToString() + hi.RowHandle.ToString();


                    info.Text = rw.RunnableTooltip;
                }
            }

            e.Info = info;
           
        }

        /// <summary>
        /// Same as GetObjectInfo, but for the Of-task grid and its colName4 column.
        /// </summary>
        public ToolTipControlInfo GetObjectInfoRunnablesOfTasks(Point p)
        {
            GridHitInfo hitInfo = this.gridViewRunnablesOfTask.CalcHitInfo(p);

            if (hitInfo.Column != null && hitInfo.IsValid && hitInfo.InRow)
            {
                object row = this.gridViewRunnablesOfTask.GetRow(hitInfo.RowHandle);

                if (row != null && row is IRunnableWrapper)
                {
                    IRunnableWrapper rw = (IRunnableWrapper)row;

                    ToolTipControlInfo info = new ToolTipControlInfo();
                    info.Object = hitInfo.HitTest.ToString() + hitInfo.RowHandle.ToString();

                    if (hitInfo.HitTest == GridHitTest.RowCell)
                    {
                        var name = hitInfo.Column.Name;
                        if (name.Equals(@"colName4"))
                        {
                            info.Text = rw.RunnableTooltip;
                        }
                    }
                    return info;
                }
            }
            return null;

        }

        private void toolTipController2_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            Point point = e.ControlMousePosition;
            e.Info = GetObjectInfoRunnablesUnmapped(point);
        }

        /// <summary>
        /// Same as GetObjectInfo, but for the Unmapped grid and its colName3 column.
        /// </summary>
        public ToolTipControlInfo GetObjectInfoRunnablesUnmapped(Point p)
        {
            GridHitInfo hitInfo = this.gridViewRunnablesUnmapped.CalcHitInfo(p);

            if (hitInfo.Column != null && hitInfo.IsValid && hitInfo.InRow)
            {
                object row = this.gridViewRunnablesUnmapped.GetRow(hitInfo.RowHandle);

                if (row != null && row is IRunnableWrapper)
                {
                    IRunnableWrapper rw = (IRunnableWrapper)row;

                    ToolTipControlInfo info = new ToolTipControlInfo();
                    info.Object = hitInfo.HitTest.ToString() + hitInfo.RowHandle.ToString();

                    if (hitInfo.HitTest == GridHitTest.RowCell)
                    {
                        var name = hitInfo.Column.Name;
                        if (name.Equals(@"colName3"))
                        {
                            info.Text = rw.RunnableTooltip;
                        }
                    }
                    return info;
                }
            }
            return null;

        }
        /// <summary>
        /// Moving over the task grid turns automatic refresh off, exactly like moving over the
        /// runnable grids.
        /// </summary>
        private void gridViewTasks_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
              autoRefreshForPropertyChanges = false;
            }
            catch (Exception)
            {

                throw ;
            }
        }

        /// <summary>
        /// Only the controller of the selected tab is active. Index 0 is All, 1 is Unmapped and 2
        /// is Of-task. The task grid's controller is not affected.
        /// </summary>
        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            if (e.TabPageIndex == 0)
            {
                this.toolTipController1.Active = true;
                this.toolTipController2.Active = false;
                this.toolTipController3.Active = false;
            }
            if (e.TabPageIndex == 1)
            {
                this.toolTipController1.Active = false;
                this.toolTipController2.Active = true;
                this.toolTipController3.Active = false;
            }
            if (e.TabPageIndex == 2)
            {
                this.toolTipController1.Active = false;
                this.toolTipController2.Active = false;
                this.toolTipController3.Active = true;
            }
        }
        private void ShowHelp()
        {
            var helpContext = RunnableMappingEditorComponent.CreateHelpContext();
            if (helpContext != null)
            {
                helpContext.Show();
            }

        }

        /// <summary>
        /// Attached to the task grid and the All grid. F1 opens help. Shift+Delete deletes the
        /// selected tasks, but only on the task grid.
        /// </summary>
        private void gridViewRunnables_KeyDown(object sender, KeyEventArgs e)
        {
                if(e.KeyCode == Keys.F1)
                {
                    ShowHelp();
                    e.Handled = true;
                    return;
                }
               
                // KeyData must match exactly, so other modifier combinations with Delete do
                // nothing here.
                if(e.KeyData == (Keys.Shift | Keys.Delete) && sender == gridViewTasks)
                {
                   this.CollectSelectedTasks();
                   this.DeleteTaskGuiCommandPrimaryEventHandler(sender, e);
                }              
        }

        /// <summary>
        /// Attached to the task detail views and the Of-task grid. Plain Delete unmaps the selected
        /// runnables.
        /// </summary>
        private void gridViewTaskRunnables_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Delete)
            {
                this.CollectSelectedRunnables((GridView)sender);
                this.UnmapFromTaskGuiCommandPrimaryEventHandler(sender, e);
            }
        }

        private void commonBindingSourceTasks_CurrentChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The chosen value is posted to the task at once. AvoidRefresh is raised around the post
        /// so the change it raises does not lock the editor.
        /// </summary>
        private void repositoryItemComboBoxSchedule_EditValueChanged(object sender, EventArgs e)
        {
            AvoidRefresh = true;
            this.gridViewTasks.PostEditor();
            AvoidRefresh = false;
        }

        private void repositoryItemComboBoxTaskType_EditValueChanged(object sender, EventArgs e)
        {
            AvoidRefresh = true;
            this.gridViewTasks.PostEditor();
            AvoidRefresh = false;
        }

        private void repositoryItemSampleTimeEdit_EditValueChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Bound to the editor's Leave event. It posts a typed sample time under AvoidRefresh for
        /// the same reason.
        /// </summary>
        private void repositoryItemSampleTimeEdit_LostFocus(object sender, EventArgs e)
        {
            AvoidRefresh = true;
            this.gridViewTasks.PostEditor();
            AvoidRefresh = false;
        }

        /// <summary>
        /// Schedule choices come from the EnumOsTaskSchedule names. Sample time and task type are
        /// editable only for an IsTornetecRteConfiguration setup. This runs once, in the
        /// constructor.
        /// </summary>
        private void InitializeComboBoxes ()
        {
            this.repositoryItemComboBoxSchedule.Items.AddRange(Enum.GetNames(typeof(EnumOsTaskSchedule)));

            this.repositoryItemComboBoxTaskType.Items.AddRange(new string [] { "BASIC", "EXTENDED" });
            if (this.EntitiesWrapper.IsTornetecRteConfiguration)
            {
                this.gridViewTasks.Columns.ColumnByName("colSampleTime").OptionsColumn.AllowEdit = true;
                this.gridViewTasks.Columns.ColumnByName("colTaskType").OptionsColumn.AllowEdit = true;
            }
            else
            {
                this.gridViewTasks.Columns.ColumnByName("colSampleTime").OptionsColumn.AllowEdit = false;
                this.gridViewTasks.Columns.ColumnByName("colTaskType").OptionsColumn.AllowEdit = false;
            }
        }

        /// <summary>
        /// Clears the selection on the detail pattern view whenever the focused view in the task
        /// grid changes.
        /// </summary>
        private void gridControlTasks_FocusedViewChanged(object sender, ViewFocusEventArgs e)
        {
            this.gridViewTaskRunnables.ClearSelection();
        }

        /// <summary>
        /// Posts the new task name and reloads the All grid, which shows task names in its TaskName
        /// column.
        /// </summary>
        private void repositoryItemTextEditOsTaskName_Leave(object sender, EventArgs e)
        {
            AvoidRefresh = true;
            this.gridViewTasks.PostEditor();
            RefreshView(this.gridViewRunnablesAll);
            AvoidRefresh = false;
        }

        #region Drag and Drop Expand or Collapse
        /// <summary>
        /// Pending collapse and re-expand set by gridControlTasks_DragDrop. A value of -1 means
        /// nothing is pending. The fields are static, so all instances share them.
        /// </summary>
        private static int rowToCollapse = -1;
        private static GridView viewToCollapse = null;

        /// <summary>
        /// Hooked to the task grid's MouseMove. It runs the pending collapse and re-expand once,
        /// then clears it.
        /// </summary>
        private void GridControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (rowToCollapse != -1)
            {
                GridView mainView = viewToCollapse;
                mainView.CollapseMasterRow(rowToCollapse);
                mainView.ExpandMasterRow(rowToCollapse);
                rowToCollapse = -1;
                viewToCollapse = null;
            }
        }

        #endregion
      
    }
}
