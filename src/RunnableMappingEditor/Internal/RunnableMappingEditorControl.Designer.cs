namespace torneTec.SystemDesk.Components.RunnableMappingEditor.Internal
{
    partial class RunnableMappingEditorControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.gridViewTaskRunnables = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridControlTasks = new DevExpress.XtraGrid.GridControl();
            this.commonBindingSourceTasks = new torneTec.SystemDesk.DialogFoundation.DialogUtilities.CommonBindingSource(this.components);
            this.gridViewTasks = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEditOsTaskName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colSampleTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemEditSampleTime = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colTaskType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBoxTaskType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colSchedule = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBoxSchedule = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colPriority = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEditPriority = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.toolTipController4 = new DevExpress.Utils.ToolTipController(this.components);
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.labelBaseControl2 = new torneTec.SystemDesk.DialogFoundation.Controls.LabelBaseControl();
            this.buttonGenerateMappings = new torneTec.SystemDesk.DialogFoundation.Controls.ButtonBaseControl();
            this.buttonMoveDown = new torneTec.SystemDesk.DialogFoundation.Controls.ButtonBaseControl();
            this.buttonMoveUp = new torneTec.SystemDesk.DialogFoundation.Controls.ButtonBaseControl();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.labelBaseControl1 = new torneTec.SystemDesk.DialogFoundation.Controls.LabelBaseControl();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageAll = new System.Windows.Forms.TabPage();
            this.gridControlRunnables = new DevExpress.XtraGrid.GridControl();
            this.commonBindingSourceRunnables = new torneTec.SystemDesk.DialogFoundation.DialogUtilities.CommonBindingSource(this.components);
            this.gridViewRunnablesAll = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCategory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTriggerEvents = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSampleTime1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTaskName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tabPageUnmapped = new System.Windows.Forms.TabPage();
            this.gridControlRunnablesUnmapped = new DevExpress.XtraGrid.GridControl();
            this.gridViewRunnablesUnmapped = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCategory1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTriggerEvents1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSampleTime2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIsMapped = new DevExpress.XtraGrid.Columns.GridColumn();
            this.toolTipController2 = new DevExpress.Utils.ToolTipController(this.components);
            this.tabPageOfTask = new System.Windows.Forms.TabPage();
            this.gridControlRunnablesOfTask = new DevExpress.XtraGrid.GridControl();
            this.commonBindingSourceRunnablesOfTask = new torneTec.SystemDesk.DialogFoundation.DialogUtilities.CommonBindingSource(this.components);
            this.gridViewRunnablesOfTask = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colPosition = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colName4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCategory2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTriggerEvents2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSampleTime3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.toolTipController3 = new DevExpress.Utils.ToolTipController(this.components);
            this.editorStatusInfoControl = new torneTec.SystemDesk.DialogFoundation.ComplexControls.EditorStatusInfoControl();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTaskRunnables)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlTasks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.commonBindingSourceTasks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTasks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditOsTaskName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemEditSampleTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxTaskType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxSchedule)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditPriority)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageAll.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRunnables)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.commonBindingSourceRunnables)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRunnablesAll)).BeginInit();
            this.tabPageUnmapped.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRunnablesUnmapped)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRunnablesUnmapped)).BeginInit();
            this.tabPageOfTask.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRunnablesOfTask)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.commonBindingSourceRunnablesOfTask)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRunnablesOfTask)).BeginInit();
            this.SuspendLayout();
            // 
            // gridViewTaskRunnables
            // 
            this.gridViewTaskRunnables.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName1});
            this.gridViewTaskRunnables.GridControl = this.gridControlTasks;
            this.gridViewTaskRunnables.Name = "gridViewTaskRunnables";
            this.gridViewTaskRunnables.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewTaskRunnables.OptionsBehavior.Editable = false;
            this.gridViewTaskRunnables.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewTaskRunnables.OptionsCustomization.AllowColumnResizing = false;
            this.gridViewTaskRunnables.OptionsCustomization.AllowFilter = false;
            this.gridViewTaskRunnables.OptionsCustomization.AllowGroup = false;
            this.gridViewTaskRunnables.OptionsCustomization.AllowSort = false;
            this.gridViewTaskRunnables.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridViewTaskRunnables.OptionsFilter.AllowFilterEditor = false;
            this.gridViewTaskRunnables.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewTaskRunnables.OptionsMenu.EnableColumnMenu = false;
            this.gridViewTaskRunnables.OptionsMenu.EnableFooterMenu = false;
            this.gridViewTaskRunnables.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewTaskRunnables.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewTaskRunnables.OptionsSelection.MultiSelect = true;
            this.gridViewTaskRunnables.OptionsView.ShowColumnHeaders = false;
            this.gridViewTaskRunnables.OptionsView.ShowDetailButtons = false;
            this.gridViewTaskRunnables.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewTaskRunnables.OptionsView.ShowGroupPanel = false;
            this.gridViewTaskRunnables.OptionsView.ShowHorzLines = false;
            this.gridViewTaskRunnables.OptionsView.ShowIndicator = false;
            this.gridViewTaskRunnables.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gridViewTaskRunnables_SelectionChanged);
            this.gridViewTaskRunnables.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridViewTaskRunnables_KeyDown);
            this.gridViewTaskRunnables.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewTaskRunnables_MouseDown);
            this.gridViewTaskRunnables.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridViewTaskRunnables_MouseMove);
            this.gridViewTaskRunnables.GotFocus += new System.EventHandler(this.gridViewTaskRunnables_GotFocus);
            // 
            // colName1
            // 
            this.colName1.Caption = "Name";
            this.colName1.FieldName = "Name";
            this.colName1.Name = "colName1";
            this.colName1.OptionsColumn.ReadOnly = true;
            this.colName1.Visible = true;
            this.colName1.VisibleIndex = 0;
            // 
            // gridControlTasks
            // 
            this.gridControlTasks.AllowDrop = true;
            this.tableLayoutPanel2.SetColumnSpan(this.gridControlTasks, 3);
            this.gridControlTasks.DataSource = this.commonBindingSourceTasks;
            this.gridControlTasks.Dock = System.Windows.Forms.DockStyle.Fill;
            gridLevelNode1.LevelTemplate = this.gridViewTaskRunnables;
            gridLevelNode1.RelationName = "RunnableWrappers";
            this.gridControlTasks.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridControlTasks.Location = new System.Drawing.Point(3, 65);
            this.gridControlTasks.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControlTasks.LookAndFeel.UseWindowsXPTheme = true;
            this.gridControlTasks.MainView = this.gridViewTasks;
            this.gridControlTasks.Name = "gridControlTasks";
            this.gridControlTasks.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemEditSampleTime,
            this.repositoryItemComboBoxTaskType,
            this.repositoryItemComboBoxSchedule,
            this.repositoryItemTextEditPriority,
            this.repositoryItemTextEditOsTaskName});
            this.gridControlTasks.ShowOnlyPredefinedDetails = true;
            this.gridControlTasks.Size = new System.Drawing.Size(292, 189);
            this.gridControlTasks.TabIndex = 4;
            this.gridControlTasks.ToolTipController = this.toolTipController4;
            this.gridControlTasks.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewTasks,
            this.gridViewTaskRunnables});
            this.gridControlTasks.FocusedViewChanged += new DevExpress.XtraGrid.ViewFocusEventHandler(this.gridControlTasks_FocusedViewChanged);
            this.gridControlTasks.DragDrop += new System.Windows.Forms.DragEventHandler(this.gridControlTasks_DragDrop);
            this.gridControlTasks.DragOver += new System.Windows.Forms.DragEventHandler(this.gridControlTasks_DragOver);
            this.gridControlTasks.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GridControl_MouseMove);
            // 
            // commonBindingSourceTasks
            // 
            this.commonBindingSourceTasks.DataMember = "RteTaskWrappers";
            this.commonBindingSourceTasks.CurrentChanged += new System.EventHandler(this.commonBindingSourceTasks_CurrentChanged);
            // 
            // gridViewTasks
            // 
            this.gridViewTasks.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colSampleTime,
            this.colTaskType,
            this.colSchedule,
            this.colPriority});
            this.gridViewTasks.GridControl = this.gridControlTasks;
            this.gridViewTasks.Name = "gridViewTasks";
            this.gridViewTasks.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewTasks.OptionsCustomization.AllowGroup = false;
            this.gridViewTasks.OptionsDetail.ShowDetailTabs = false;
            this.gridViewTasks.OptionsFilter.AllowFilterEditor = false;
            this.gridViewTasks.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewTasks.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewTasks.OptionsView.ShowGroupPanel = false;
            this.gridViewTasks.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewTasks_FocusedRowChanged);
            this.gridViewTasks.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridViewRunnables_KeyDown);
            this.gridViewTasks.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewTasks_MouseDown);
            this.gridViewTasks.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridViewTasks_MouseMove);
            this.gridViewTasks.GotFocus += new System.EventHandler(this.gridViewTasks_GotFocus);
            // 
            // colName
            // 
            this.colName.Caption = "Task";
            this.colName.ColumnEdit = this.repositoryItemTextEditOsTaskName;
            this.colName.FieldName = "Name";
            this.colName.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            this.colName.MaxWidth = 400;
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowIncrementalSearch = false;
            this.colName.OptionsFilter.AllowAutoFilter = false;
            this.colName.OptionsFilter.AllowFilter = false;
            this.colName.Visible = true;
            this.colName.VisibleIndex = 0;
            this.colName.Width = 55;
            // 
            // repositoryItemTextEditOsTaskName
            // 
            this.repositoryItemTextEditOsTaskName.AutoHeight = false;
            this.repositoryItemTextEditOsTaskName.Name = "repositoryItemTextEditOsTaskName";
            this.repositoryItemTextEditOsTaskName.Leave += new System.EventHandler(this.repositoryItemTextEditOsTaskName_Leave);
            // 
            // colSampleTime
            // 
            this.colSampleTime.Caption = "Sample Time";
            this.colSampleTime.ColumnEdit = this.repositoryItemEditSampleTime;
            this.colSampleTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colSampleTime.FieldName = "SampleTime";
            this.colSampleTime.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            this.colSampleTime.MaxWidth = 400;
            this.colSampleTime.Name = "colSampleTime";
            this.colSampleTime.OptionsColumn.AllowIncrementalSearch = false;
            this.colSampleTime.OptionsFilter.AllowAutoFilter = false;
            this.colSampleTime.OptionsFilter.AllowFilter = false;
            this.colSampleTime.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            this.colSampleTime.Visible = true;
            this.colSampleTime.VisibleIndex = 1;
            this.colSampleTime.Width = 55;
            // 
            // repositoryItemEditSampleTime
            // 
            this.repositoryItemEditSampleTime.AllowFocused = false;
            this.repositoryItemEditSampleTime.AutoHeight = false;
            this.repositoryItemEditSampleTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemEditSampleTime.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemEditSampleTime.Name = "repositoryItemEditSampleTime";
            this.repositoryItemEditSampleTime.EditValueChanged += new System.EventHandler(this.repositoryItemSampleTimeEdit_EditValueChanged);
            this.repositoryItemEditSampleTime.Leave += new System.EventHandler(this.repositoryItemSampleTimeEdit_LostFocus);
            // 
            // colTaskType
            // 
            this.colTaskType.Caption = "Task Type";
            this.colTaskType.ColumnEdit = this.repositoryItemComboBoxTaskType;
            this.colTaskType.FieldName = "TaskType";
            this.colTaskType.Name = "colTaskType";
            this.colTaskType.Visible = true;
            this.colTaskType.VisibleIndex = 2;
            this.colTaskType.Width = 54;
            // 
            // repositoryItemComboBoxTaskType
            // 
            this.repositoryItemComboBoxTaskType.AutoHeight = false;
            this.repositoryItemComboBoxTaskType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBoxTaskType.Name = "repositoryItemComboBoxTaskType";
            this.repositoryItemComboBoxTaskType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxTaskType.EditValueChanged += new System.EventHandler(this.repositoryItemComboBoxTaskType_EditValueChanged);
            // 
            // colSchedule
            // 
            this.colSchedule.Caption = "Schedule";
            this.colSchedule.ColumnEdit = this.repositoryItemComboBoxSchedule;
            this.colSchedule.FieldName = "Schedule";
            this.colSchedule.Name = "colSchedule";
            this.colSchedule.Visible = true;
            this.colSchedule.VisibleIndex = 3;
            this.colSchedule.Width = 55;
            // 
            // repositoryItemComboBoxSchedule
            // 
            this.repositoryItemComboBoxSchedule.AutoComplete = false;
            this.repositoryItemComboBoxSchedule.AutoHeight = false;
            this.repositoryItemComboBoxSchedule.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBoxSchedule.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemComboBoxSchedule.Name = "repositoryItemComboBoxSchedule";
            this.repositoryItemComboBoxSchedule.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxSchedule.EditValueChanged += new System.EventHandler(this.repositoryItemComboBoxSchedule_EditValueChanged);
            // 
            // colPriority
            // 
            this.colPriority.Caption = "Priority";
            this.colPriority.ColumnEdit = this.repositoryItemTextEditPriority;
            this.colPriority.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colPriority.FieldName = "Priority";
            this.colPriority.Name = "colPriority";
            this.colPriority.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            this.colPriority.Visible = true;
            this.colPriority.VisibleIndex = 4;
            this.colPriority.Width = 59;
            // 
            // repositoryItemTextEditPriority
            // 
            this.repositoryItemTextEditPriority.AutoHeight = false;
            this.repositoryItemTextEditPriority.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemTextEditPriority.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemTextEditPriority.Name = "repositoryItemTextEditPriority";
            // 
            // toolTipController4
            // 
            this.toolTipController4.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController4_GetActiveObjectInfo);
            // 
            // toolTipController1
            // 
            this.toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController1_GetActiveObjectInfo);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.splitContainerControl1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(611, 271);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
            this.splitContainerControl1.Location = new System.Drawing.Point(3, 3);
            this.splitContainerControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.splitContainerControl1.LookAndFeel.UseWindowsXPTheme = true;
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.tableLayoutPanel2);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            this.splitContainerControl1.Panel2.Controls.Add(this.tableLayoutPanel3);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(605, 265);
            this.splitContainerControl1.SplitterPosition = 302;
            this.splitContainerControl1.TabIndex = 1;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel2.Controls.Add(this.labelBaseControl2, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonGenerateMappings, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.buttonMoveDown, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.buttonMoveUp, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.gridControlTasks, 0, 2);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(298, 257);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // labelBaseControl2
            // 
            this.labelBaseControl2.AccessibleName = "dsLabel";
            this.labelBaseControl2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBaseControl2.Location = new System.Drawing.Point(3, 6);
            this.labelBaseControl2.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.labelBaseControl2.Name = "labelBaseControl2";
            this.labelBaseControl2.Size = new System.Drawing.Size(59, 18);
            this.labelBaseControl2.TabIndex = 0;
            this.labelBaseControl2.Text = "Tasks:";
            // 
            // buttonGenerateMappings
            // 
            this.buttonGenerateMappings.AccessibleName = "dsButton";
            this.buttonGenerateMappings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonGenerateMappings.AutoSize = false;
            this.buttonGenerateMappings.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonGenerateMappings.Image = null;
            this.buttonGenerateMappings.ImageIndex = -1;
            this.buttonGenerateMappings.ImageList = null;
            this.buttonGenerateMappings.Location = new System.Drawing.Point(80, 33);
            this.buttonGenerateMappings.Name = "buttonGenerateMappings";
            this.buttonGenerateMappings.Size = new System.Drawing.Size(151, 26);
            this.buttonGenerateMappings.TabIndex = 1;
            this.buttonGenerateMappings.Text = "Generate Default Mapping";
            this.buttonGenerateMappings.Click += new System.EventHandler(this.buttonGenerateMappings_Click);
            // 
            // buttonMoveDown
            // 
            this.buttonMoveDown.AccessibleName = "dsButton";
            this.buttonMoveDown.AutoSize = false;
            this.buttonMoveDown.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonMoveDown.Enabled = false;
            this.buttonMoveDown.Image = torneTec.SystemDesk.Components.RunnableMappingEditor.Properties.Resources._032609_24;
            this.buttonMoveDown.ImageIndex = -1;
            this.buttonMoveDown.ImageList = null;
            this.buttonMoveDown.Location = new System.Drawing.Point(237, 33);
            this.buttonMoveDown.Name = "buttonMoveDown";
            this.buttonMoveDown.Size = new System.Drawing.Size(26, 26);
            this.buttonMoveDown.TabIndex = 2;
            this.buttonMoveDown.Text = " ";
            this.buttonMoveDown.Click += new System.EventHandler(this.buttonMoveDown_Click);
            // 
            // buttonMoveUp
            // 
            this.buttonMoveUp.AccessibleName = "dsButton";
            this.buttonMoveUp.AutoSize = false;
            this.buttonMoveUp.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonMoveUp.Enabled = false;
            this.buttonMoveUp.Image = torneTec.SystemDesk.Components.RunnableMappingEditor.Properties.Resources._032611_24;
            this.buttonMoveUp.ImageIndex = -1;
            this.buttonMoveUp.ImageList = null;
            this.buttonMoveUp.Location = new System.Drawing.Point(269, 33);
            this.buttonMoveUp.Name = "buttonMoveUp";
            this.buttonMoveUp.Size = new System.Drawing.Size(26, 26);
            this.buttonMoveUp.TabIndex = 3;
            this.buttonMoveUp.Text = " ";
            this.buttonMoveUp.Click += new System.EventHandler(this.buttonMoveUp_Click);
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel3.Controls.Add(this.labelBaseControl1, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.tabControl1, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.editorStatusInfoControl, 1, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(291, 257);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // labelBaseControl1
            // 
            this.labelBaseControl1.AccessibleName = "dsLabel";
            this.labelBaseControl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBaseControl1.Location = new System.Drawing.Point(3, 6);
            this.labelBaseControl1.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.labelBaseControl1.Name = "labelBaseControl1";
            this.labelBaseControl1.Size = new System.Drawing.Size(92, 18);
            this.labelBaseControl1.TabIndex = 0;
            this.labelBaseControl1.Text = "Runnables:";
            // 
            // tabControl1
            // 
            this.tableLayoutPanel3.SetColumnSpan(this.tabControl1, 2);
            this.tabControl1.Controls.Add(this.tabPageAll);
            this.tabControl1.Controls.Add(this.tabPageUnmapped);
            this.tabControl1.Controls.Add(this.tabPageOfTask);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(3, 40);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(285, 215);
            this.tabControl1.TabIndex = 1;
            this.tabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected);
            // 
            // tabPageAll
            // 
            this.tabPageAll.Controls.Add(this.gridControlRunnables);
            this.tabPageAll.Location = new System.Drawing.Point(4, 22);
            this.tabPageAll.Name = "tabPageAll";
            this.tabPageAll.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAll.Size = new System.Drawing.Size(277, 189);
            this.tabPageAll.TabIndex = 0;
            this.tabPageAll.Text = "All";
            this.tabPageAll.UseVisualStyleBackColor = true;
            // 
            // gridControlRunnables
            // 
            this.gridControlRunnables.AllowDrop = true;
            this.gridControlRunnables.DataSource = this.commonBindingSourceRunnables;
            this.gridControlRunnables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlRunnables.Location = new System.Drawing.Point(3, 3);
            this.gridControlRunnables.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControlRunnables.LookAndFeel.UseWindowsXPTheme = true;
            this.gridControlRunnables.MainView = this.gridViewRunnablesAll;
            this.gridControlRunnables.MinimumSize = new System.Drawing.Size(1, 1);
            this.gridControlRunnables.Name = "gridControlRunnables";
            this.gridControlRunnables.ShowOnlyPredefinedDetails = true;
            this.gridControlRunnables.Size = new System.Drawing.Size(271, 183);
            this.gridControlRunnables.TabIndex = 0;
            this.gridControlRunnables.ToolTipController = this.toolTipController1;
            this.gridControlRunnables.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewRunnablesAll});
            this.gridControlRunnables.DragDrop += new System.Windows.Forms.DragEventHandler(this.gridControlRunnables_DragDrop);
            this.gridControlRunnables.DragOver += new System.Windows.Forms.DragEventHandler(this.gridControlRunnables_DragOver);
            // 
            // commonBindingSourceRunnables
            // 
            this.commonBindingSourceRunnables.DataMember = "RunnableWrappers";
            // 
            // gridViewRunnablesAll
            // 
            this.gridViewRunnablesAll.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName2,
            this.colCategory,
            this.colTriggerEvents,
            this.colSampleTime1,
            this.colTaskName});
            this.gridViewRunnablesAll.DetailHeight = 50;
            this.gridViewRunnablesAll.GridControl = this.gridControlRunnables;
            this.gridViewRunnablesAll.Name = "gridViewRunnablesAll";
            this.gridViewRunnablesAll.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewRunnablesAll.OptionsBehavior.Editable = false;
            this.gridViewRunnablesAll.OptionsCustomization.AllowGroup = false;
            this.gridViewRunnablesAll.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewRunnablesAll.OptionsFilter.AllowFilterEditor = false;
            this.gridViewRunnablesAll.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewRunnablesAll.OptionsSelection.MultiSelect = true;
            this.gridViewRunnablesAll.OptionsView.ShowAutoFilterRow = true;
            this.gridViewRunnablesAll.OptionsView.ShowDetailButtons = false;
            this.gridViewRunnablesAll.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewRunnablesAll.OptionsView.ShowGroupPanel = false;
            this.gridViewRunnablesAll.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridViewRunnables_KeyDown);
            this.gridViewRunnablesAll.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewRunnables_MouseDown);
            this.gridViewRunnablesAll.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridViewRunnables_MouseMove);
            this.gridViewRunnablesAll.GotFocus += new System.EventHandler(this.gridViewRunnablesAll_GotFocus);
            // 
            // colName2
            // 
            this.colName2.Caption = "Name";
            this.colName2.FieldName = "Name";
            this.colName2.Name = "colName2";
            this.colName2.OptionsColumn.ReadOnly = true;
            this.colName2.Visible = true;
            this.colName2.VisibleIndex = 0;
            // 
            // colCategory
            // 
            this.colCategory.Caption = "Category";
            this.colCategory.FieldName = "Category";
            this.colCategory.Name = "colCategory";
            this.colCategory.OptionsColumn.ReadOnly = true;
            this.colCategory.Visible = true;
            this.colCategory.VisibleIndex = 1;
            // 
            // colTriggerEvents
            // 
            this.colTriggerEvents.Caption = "TriggerEvents";
            this.colTriggerEvents.FieldName = "TriggerEvents";
            this.colTriggerEvents.Name = "colTriggerEvents";
            this.colTriggerEvents.OptionsColumn.ReadOnly = true;
            this.colTriggerEvents.Visible = true;
            this.colTriggerEvents.VisibleIndex = 2;
            // 
            // colSampleTime1
            // 
            this.colSampleTime1.Caption = "SampleTime";
            this.colSampleTime1.FieldName = "SampleTime";
            this.colSampleTime1.Name = "colSampleTime1";
            this.colSampleTime1.OptionsColumn.ReadOnly = true;
            this.colSampleTime1.Visible = true;
            this.colSampleTime1.VisibleIndex = 3;
            // 
            // colTaskName
            // 
            this.colTaskName.Caption = "TaskName";
            this.colTaskName.FieldName = "TaskName";
            this.colTaskName.Name = "colTaskName";
            this.colTaskName.OptionsColumn.ReadOnly = true;
            this.colTaskName.Visible = true;
            this.colTaskName.VisibleIndex = 4;
            // 
            // tabPageUnmapped
            // 
            this.tabPageUnmapped.Controls.Add(this.gridControlRunnablesUnmapped);
            this.tabPageUnmapped.Location = new System.Drawing.Point(4, 22);
            this.tabPageUnmapped.Name = "tabPageUnmapped";
            this.tabPageUnmapped.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageUnmapped.Size = new System.Drawing.Size(277, 189);
            this.tabPageUnmapped.TabIndex = 1;
            this.tabPageUnmapped.Text = "Unmapped";
            this.tabPageUnmapped.UseVisualStyleBackColor = true;
            // 
            // gridControlRunnablesUnmapped
            // 
            this.gridControlRunnablesUnmapped.AllowDrop = true;
            this.gridControlRunnablesUnmapped.DataSource = this.commonBindingSourceRunnables;
            this.gridControlRunnablesUnmapped.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlRunnablesUnmapped.Location = new System.Drawing.Point(3, 3);
            this.gridControlRunnablesUnmapped.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControlRunnablesUnmapped.LookAndFeel.UseWindowsXPTheme = true;
            this.gridControlRunnablesUnmapped.MainView = this.gridViewRunnablesUnmapped;
            this.gridControlRunnablesUnmapped.Name = "gridControlRunnablesUnmapped";
            this.gridControlRunnablesUnmapped.ShowOnlyPredefinedDetails = true;
            this.gridControlRunnablesUnmapped.Size = new System.Drawing.Size(271, 183);
            this.gridControlRunnablesUnmapped.TabIndex = 0;
            this.gridControlRunnablesUnmapped.ToolTipController = this.toolTipController2;
            this.gridControlRunnablesUnmapped.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewRunnablesUnmapped});
            this.gridControlRunnablesUnmapped.DragDrop += new System.Windows.Forms.DragEventHandler(this.gridControlRunnables_DragDrop);
            this.gridControlRunnablesUnmapped.DragOver += new System.Windows.Forms.DragEventHandler(this.gridControlRunnables_DragOver);
            // 
            // gridViewRunnablesUnmapped
            // 
            this.gridViewRunnablesUnmapped.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName3,
            this.colCategory1,
            this.colTriggerEvents1,
            this.colSampleTime2,
            this.colIsMapped});
            this.gridViewRunnablesUnmapped.GridControl = this.gridControlRunnablesUnmapped;
            this.gridViewRunnablesUnmapped.Name = "gridViewRunnablesUnmapped";
            this.gridViewRunnablesUnmapped.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewRunnablesUnmapped.OptionsBehavior.Editable = false;
            this.gridViewRunnablesUnmapped.OptionsCustomization.AllowGroup = false;
            this.gridViewRunnablesUnmapped.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewRunnablesUnmapped.OptionsFilter.AllowFilterEditor = false;
            this.gridViewRunnablesUnmapped.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewRunnablesUnmapped.OptionsSelection.MultiSelect = true;
            this.gridViewRunnablesUnmapped.OptionsView.ShowDetailButtons = false;
            this.gridViewRunnablesUnmapped.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewRunnablesUnmapped.OptionsView.ShowGroupPanel = false;
            this.gridViewRunnablesUnmapped.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewRunnables_MouseDown);
            this.gridViewRunnablesUnmapped.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridViewRunnables_MouseMove);
            this.gridViewRunnablesUnmapped.GotFocus += new System.EventHandler(this.gridViewRunnablesUnmapped_GotFocus);
            // 
            // colName3
            // 
            this.colName3.Caption = "Name";
            this.colName3.FieldName = "Name";
            this.colName3.Name = "colName3";
            this.colName3.OptionsColumn.ReadOnly = true;
            this.colName3.Visible = true;
            this.colName3.VisibleIndex = 0;
            // 
            // colCategory1
            // 
            this.colCategory1.Caption = "Category";
            this.colCategory1.FieldName = "Category";
            this.colCategory1.Name = "colCategory1";
            this.colCategory1.OptionsColumn.ReadOnly = true;
            this.colCategory1.Visible = true;
            this.colCategory1.VisibleIndex = 1;
            // 
            // colTriggerEvents1
            // 
            this.colTriggerEvents1.Caption = "Trigger Events";
            this.colTriggerEvents1.FieldName = "TriggerEvents";
            this.colTriggerEvents1.Name = "colTriggerEvents1";
            this.colTriggerEvents1.OptionsColumn.ReadOnly = true;
            this.colTriggerEvents1.Visible = true;
            this.colTriggerEvents1.VisibleIndex = 2;
            // 
            // colSampleTime2
            // 
            this.colSampleTime2.Caption = "Sample Time";
            this.colSampleTime2.FieldName = "SampleTime";
            this.colSampleTime2.Name = "colSampleTime2";
            this.colSampleTime2.OptionsColumn.ReadOnly = true;
            this.colSampleTime2.Visible = true;
            this.colSampleTime2.VisibleIndex = 3;
            // 
            // colIsMapped
            // 
            this.colIsMapped.Caption = "IsMapped";
            this.colIsMapped.FieldName = "IsMapped";
            this.colIsMapped.Name = "colIsMapped";
            // 
            // toolTipController2
            // 
            this.toolTipController2.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController2_GetActiveObjectInfo);
            // 
            // tabPageOfTask
            // 
            this.tabPageOfTask.Controls.Add(this.gridControlRunnablesOfTask);
            this.tabPageOfTask.Location = new System.Drawing.Point(4, 22);
            this.tabPageOfTask.Name = "tabPageOfTask";
            this.tabPageOfTask.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageOfTask.Size = new System.Drawing.Size(277, 189);
            this.tabPageOfTask.TabIndex = 2;
            this.tabPageOfTask.Text = "Of";
            this.tabPageOfTask.UseVisualStyleBackColor = true;
            // 
            // gridControlRunnablesOfTask
            // 
            this.gridControlRunnablesOfTask.DataSource = this.commonBindingSourceRunnablesOfTask;
            this.gridControlRunnablesOfTask.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlRunnablesOfTask.Location = new System.Drawing.Point(3, 3);
            this.gridControlRunnablesOfTask.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControlRunnablesOfTask.LookAndFeel.UseWindowsXPTheme = true;
            this.gridControlRunnablesOfTask.MainView = this.gridViewRunnablesOfTask;
            this.gridControlRunnablesOfTask.Name = "gridControlRunnablesOfTask";
            this.gridControlRunnablesOfTask.ShowOnlyPredefinedDetails = true;
            this.gridControlRunnablesOfTask.Size = new System.Drawing.Size(271, 183);
            this.gridControlRunnablesOfTask.TabIndex = 0;
            this.gridControlRunnablesOfTask.ToolTipController = this.toolTipController3;
            this.gridControlRunnablesOfTask.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewRunnablesOfTask});
            // 
            // commonBindingSourceRunnablesOfTask
            // 
            this.commonBindingSourceRunnablesOfTask.DataMember = "RunnableWrappers";
            // 
            // gridViewRunnablesOfTask
            // 
            this.gridViewRunnablesOfTask.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colPosition,
            this.colName4,
            this.colCategory2,
            this.colTriggerEvents2,
            this.colSampleTime3});
            this.gridViewRunnablesOfTask.CustomizationFormBounds = new System.Drawing.Rectangle(1072, 736, 208, 184);
            this.gridViewRunnablesOfTask.GridControl = this.gridControlRunnablesOfTask;
            this.gridViewRunnablesOfTask.Name = "gridViewRunnablesOfTask";
            this.gridViewRunnablesOfTask.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewRunnablesOfTask.OptionsBehavior.Editable = false;
            this.gridViewRunnablesOfTask.OptionsCustomization.AllowGroup = false;
            this.gridViewRunnablesOfTask.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewRunnablesOfTask.OptionsFilter.AllowFilterEditor = false;
            this.gridViewRunnablesOfTask.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewRunnablesOfTask.OptionsSelection.MultiSelect = true;
            this.gridViewRunnablesOfTask.OptionsView.ShowDetailButtons = false;
            this.gridViewRunnablesOfTask.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewRunnablesOfTask.OptionsView.ShowGroupPanel = false;
            this.gridViewRunnablesOfTask.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridViewTaskRunnables_KeyDown);
            this.gridViewRunnablesOfTask.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewRunnables_MouseDown);
            this.gridViewRunnablesOfTask.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridViewRunnables_MouseMove);
            this.gridViewRunnablesOfTask.GotFocus += new System.EventHandler(this.gridViewRunnablesOfTask_GotFocus);
            // 
            // colPosition
            // 
            this.colPosition.Caption = "Pos.";
            this.colPosition.FieldName = "PositionInTask";
            this.colPosition.Name = "colPosition";
            this.colPosition.Visible = true;
            this.colPosition.VisibleIndex = 0;
            this.colPosition.Width = 217;
            // 
            // colName4
            // 
            this.colName4.Caption = "Name";
            this.colName4.FieldName = "Name";
            this.colName4.Name = "colName4";
            this.colName4.OptionsColumn.ReadOnly = true;
            this.colName4.Visible = true;
            this.colName4.VisibleIndex = 1;
            this.colName4.Width = 409;
            // 
            // colCategory2
            // 
            this.colCategory2.Caption = "Category";
            this.colCategory2.FieldName = "Category";
            this.colCategory2.Name = "colCategory2";
            this.colCategory2.OptionsColumn.ReadOnly = true;
            this.colCategory2.Visible = true;
            this.colCategory2.VisibleIndex = 2;
            this.colCategory2.Width = 202;
            // 
            // colTriggerEvents2
            // 
            this.colTriggerEvents2.Caption = "Trigger Events";
            this.colTriggerEvents2.FieldName = "TriggerEvents";
            this.colTriggerEvents2.Name = "colTriggerEvents2";
            this.colTriggerEvents2.OptionsColumn.ReadOnly = true;
            this.colTriggerEvents2.Visible = true;
            this.colTriggerEvents2.VisibleIndex = 3;
            this.colTriggerEvents2.Width = 235;
            // 
            // colSampleTime3
            // 
            this.colSampleTime3.Caption = "Sample Time";
            this.colSampleTime3.FieldName = "SampleTime";
            this.colSampleTime3.Name = "colSampleTime3";
            this.colSampleTime3.OptionsColumn.ReadOnly = true;
            this.colSampleTime3.Visible = true;
            this.colSampleTime3.VisibleIndex = 4;
            this.colSampleTime3.Width = 341;
            // 
            // toolTipController3
            // 
            this.toolTipController3.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController3_GetActiveObjectInfo);
            // 
            // editorStatusInfoControl
            // 
            this.editorStatusInfoControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.editorStatusInfoControl.Location = new System.Drawing.Point(259, 0);
            this.editorStatusInfoControl.Margin = new System.Windows.Forms.Padding(0);
            this.editorStatusInfoControl.Name = "editorStatusInfoControl";
            this.editorStatusInfoControl.Size = new System.Drawing.Size(32, 28);
            this.editorStatusInfoControl.TabIndex = 2;
            this.editorStatusInfoControl.RefreshClicked += new System.EventHandler(this.editorStatusInfoControl_RefreshClicked);
            // 
            // RunnableMappingEditorControl
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.Name = "RunnableMappingEditorControl";
            this.Size = new System.Drawing.Size(611, 271);
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTaskRunnables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlTasks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.commonBindingSourceTasks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTasks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditOsTaskName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemEditSampleTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxTaskType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxSchedule)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditPriority)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPageAll.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRunnables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.commonBindingSourceRunnables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRunnablesAll)).EndInit();
            this.tabPageUnmapped.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRunnablesUnmapped)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRunnablesUnmapped)).EndInit();
            this.tabPageOfTask.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRunnablesOfTask)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.commonBindingSourceRunnablesOfTask)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRunnablesOfTask)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private torneTec.SystemDesk.DialogFoundation.Controls.LabelBaseControl labelBaseControl1;
        private torneTec.SystemDesk.DialogFoundation.Controls.LabelBaseControl labelBaseControl2;
        private torneTec.SystemDesk.DialogFoundation.Controls.ButtonBaseControl buttonGenerateMappings;
        private torneTec.SystemDesk.DialogFoundation.Controls.ButtonBaseControl buttonMoveDown;
        private torneTec.SystemDesk.DialogFoundation.Controls.ButtonBaseControl buttonMoveUp;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageAll;
        private System.Windows.Forms.TabPage tabPageUnmapped;
        private System.Windows.Forms.TabPage tabPageOfTask;
        private DevExpress.XtraGrid.GridControl gridControlTasks;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewTasks;
        private DevExpress.XtraGrid.GridControl gridControlRunnables;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewRunnablesAll;
        private DevExpress.XtraGrid.GridControl gridControlRunnablesUnmapped;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewRunnablesUnmapped;
        private DevExpress.XtraGrid.GridControl gridControlRunnablesOfTask;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewRunnablesOfTask;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colSampleTime;
        private DevExpress.XtraGrid.Columns.GridColumn colTaskType;
        private DevExpress.XtraGrid.Columns.GridColumn colSchedule;
        private DevExpress.XtraGrid.Columns.GridColumn colPriority;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewTaskRunnables;
        private DevExpress.XtraGrid.Columns.GridColumn colName1;
        private torneTec.SystemDesk.DialogFoundation.DialogUtilities.CommonBindingSource commonBindingSourceRunnables;
        private DevExpress.XtraGrid.Columns.GridColumn colName2;
        private DevExpress.XtraGrid.Columns.GridColumn colCategory;
        private DevExpress.XtraGrid.Columns.GridColumn colTriggerEvents;
        private DevExpress.XtraGrid.Columns.GridColumn colSampleTime1;
        private DevExpress.XtraGrid.Columns.GridColumn colTaskName;
        private DevExpress.XtraGrid.Columns.GridColumn colName3;
        private DevExpress.XtraGrid.Columns.GridColumn colCategory1;
        private DevExpress.XtraGrid.Columns.GridColumn colTriggerEvents1;
        private DevExpress.XtraGrid.Columns.GridColumn colSampleTime2;
        private torneTec.SystemDesk.DialogFoundation.DialogUtilities.CommonBindingSource commonBindingSourceRunnablesOfTask;
        private DevExpress.XtraGrid.Columns.GridColumn colName4;
        private DevExpress.XtraGrid.Columns.GridColumn colCategory2;
        private DevExpress.XtraGrid.Columns.GridColumn colTriggerEvents2;
        private DevExpress.XtraGrid.Columns.GridColumn colSampleTime3;
        private DevExpress.XtraGrid.Columns.GridColumn colIsMapped;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private torneTec.SystemDesk.DialogFoundation.ComplexControls.EditorStatusInfoControl editorStatusInfoControl;
        private DevExpress.Utils.ToolTipController toolTipController2;
        private DevExpress.Utils.ToolTipController toolTipController3;
        private DevExpress.XtraGrid.Columns.GridColumn colPosition;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemEditSampleTime;
        private torneTec.SystemDesk.DialogFoundation.DialogUtilities.CommonBindingSource commonBindingSourceTasks;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxTaskType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxSchedule;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditPriority;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditOsTaskName;
        private DevExpress.Utils.ToolTipController toolTipController4;
    }
}
