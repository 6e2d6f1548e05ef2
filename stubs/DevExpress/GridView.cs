// Stand-in for DevExpress (XtraGrid views), written for this project: only the members that the
// Runnable Mapping Editor calls, built on WinForms DataGridView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.Data
{
    /// <summary>Handles a view's SelectionChanged.</summary>
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    /// <summary>Data of a view's SelectionChanged.</summary>
    public class SelectionChangedEventArgs : EventArgs
    {
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>A view of a grid control; a detail view is a clone of a level template shown under a master row.</summary>
    public abstract class BaseView : Component, ISupportInitialize
    {
        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the grid control that shows the view.</summary>
        public GridControl GridControl { get; set; }

        /// <summary>Gets whether the view is a detail view.</summary>
        public bool IsDetailView => ParentView != null;

        /// <summary>Gets the master view of a detail view.</summary>
        public BaseView ParentView { get; internal set; }

        /// <summary>Gets the level template that a detail view was cloned from.</summary>
        public BaseView SourceView { get; internal set; }

        /// <summary>Gets the master row of a detail view.</summary>
        public object SourceRow { get; internal set; }

        /// <summary>Gets the handle of the master row of a detail view.</summary>
        public int SourceRowHandle { get; internal set; }

        /// <summary>Gets whether the view is its grid control's focused view.</summary>
        public bool IsFocusedView => GridControl != null && GridControl.FocusedView == this;

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>Handles a view's FocusedRowChanged.</summary>
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    /// <summary>Data of a view's FocusedRowChanged.</summary>
    public class FocusedRowChangedEventArgs : EventArgs
    {
        /// <summary>Initializes the data (the handle of the row focused before and of the focused row).</summary>
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            FocusedRowHandle = focusedRowHandle;
        }

        /// <summary>Gets the row focused now.</summary>
        public int FocusedRowHandle { get; }
    }

    /// <summary>When the filter panel shows (designer only).</summary>
    public enum ShowFilterPanelMode
    {
        Default,
        Never
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>What is under a point of a view.</summary>
    public class GridHitInfo
    {
        /// <summary>Gets whether the point is in the view.</summary>
        public bool IsValid => HitTest != GridHitTest.None;

        /// <summary>Gets whether the point is on a data row.</summary>
        public bool InRow => RowHandle >= 0 && (HitTest == GridHitTest.RowCell || HitTest == GridHitTest.RowIndicator);

        /// <summary>Gets the row handle (the index among the view's rows).</summary>
        public int RowHandle { get; internal set; }

        /// <summary>Gets the column, or null.</summary>
        public GridColumn Column { get; internal set; }

        /// <summary>Gets the kind of element under the point.</summary>
        public GridHitTest HitTest { get; internal set; }

        /// <summary>Gets the point (grid control client coordinates).</summary>
        public Point HitPoint { get; internal set; }
    }

    /// <summary>Kinds of view elements.</summary>
    public enum GridHitTest
    {
        None,
        RowCell,
        RowIndicator,
        Column,
        EmptyRow,
        GroupPanel
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// A grid view: shows the rows of its list in a DataGridView (virtual mode: cells read and write
    /// the rows' properties). The main view's list is the grid control's data source; a detail
    /// view's list is its master row's relation property.
    /// </summary>
    public class GridView : BaseView
    {
        private const int InvalidRowHandle = int.MinValue;
        private readonly Grid grid;
        private readonly Dictionary<object, GridView> details = new Dictionary<object, GridView>();
        private List<object> rows = new List<object>();
        private IList list;
        private int lockCount;
        private int lastFocused = InvalidRowHandle;
        private object lastFocusedRow;
        private bool dirty;
        private bool quiet;
        private GridColumn editColumn;
        private string raisedText;
        private string postedText;
        private bool leaveRaised;

        /// <summary>Initializes a view.</summary>
        public GridView()
        {
            grid = new Grid(this);
        }

        /// <summary>Gets the columns.</summary>
        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        /// <summary>Gets the behaviour options.</summary>
        public GridOptionsBehavior OptionsBehavior { get; private set; } = new GridOptionsBehavior();

        /// <summary>Gets the customization options (designer only).</summary>
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();

        /// <summary>Gets the detail options (designer only).</summary>
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();

        /// <summary>Gets the filter options (designer only).</summary>
        public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();

        /// <summary>Gets the menu options (designer only).</summary>
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();

        /// <summary>Gets the selection options.</summary>
        public GridOptionsSelection OptionsSelection { get; private set; } = new GridOptionsSelection();

        /// <summary>Gets the view options.</summary>
        public GridOptionsView OptionsView { get; private set; } = new GridOptionsView();

        /// <summary>Gets or sets the maximum height of the detail views cloned from this view.</summary>
        public int DetailHeight { get; set; } = 350;

        /// <summary>Designer only.</summary>
        public Rectangle CustomizationFormBounds { get; set; }

        /// <summary>Occurs when the focused row changes.</summary>
        public event FocusedRowChangedEventHandler FocusedRowChanged;

        /// <summary>Occurs when the selection changes.</summary>
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>Occurs when a key is pressed in the view.</summary>
        public event KeyEventHandler KeyDown;

        /// <summary>Occurs when a mouse button is pressed over the view (location in grid control coordinates).</summary>
        public event MouseEventHandler MouseDown;

        /// <summary>Occurs when the mouse moves over the view (location in grid control coordinates).</summary>
        public event MouseEventHandler MouseMove;

        /// <summary>Occurs when the view gets the focus.</summary>
        public event EventHandler GotFocus;

        /// <summary>Gets the number of rows.</summary>
        public int RowCount => rows.Count;

        /// <summary>Gets or sets the focused row; setting it selects only that row.</summary>
        public int FocusedRowHandle
        {
            get { return grid.CurrentCell?.RowIndex ?? InvalidRowHandle; }
            set
            {
                if (value >= 0 && value < rows.Count && grid.ColumnCount > 0)
                {
                    grid.CurrentCell = grid[0, value];
                }
            }
        }

        /// <summary>Gets the number of selected rows.</summary>
        public int SelectedRowsCount => GetSelectedRows().Length;

        /// <summary>Returns the row object of a row handle, or null.</summary>
        public object GetRow(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle] : null;

        /// <summary>Returns the handles of the selected rows in ascending order (without multi-select: the focused row).</summary>
        public int[] GetSelectedRows() => !OptionsSelection.MultiSelect ? Enumerable.Range(FocusedRowHandle, FocusedRowHandle >= 0 ? 1 : 0).ToArray()
            : grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray();

        /// <summary>Returns whether a row is selected.</summary>
        public bool IsRowSelected(int rowHandle) => GetSelectedRows().Contains(rowHandle);

        /// <summary>Adds a row to the selection.</summary>
        public void SelectRow(int rowHandle)
        {
            if (rowHandle >= 0 && rowHandle < rows.Count)
            {
                grid.Rows[rowHandle].Selected = true;
            }
        }

        /// <summary>Clears the selection.</summary>
        public void ClearSelection() => grid.ClearSelection();

        /// <summary>Gives the view the focus.</summary>
        public void Focus() => grid.Focus();

        /// <summary>Defers <see cref="RefreshData"/> until <see cref="EndUpdate"/>.</summary>
        public void BeginUpdate() => lockCount++;

        /// <summary>Ends <see cref="BeginUpdate"/> and refreshes when data changed meanwhile.</summary>
        public void EndUpdate()
        {
            if (--lockCount == 0 && dirty)
            {
                RefreshData();
            }
        }

        /// <summary>Reads the rows from the list again, applying the column filters.</summary>
        public void RefreshData()
        {
            if (lockCount > 0)
            {
                dirty = true;
                return;
            }

            dirty = false;
            rows = list == null ? new List<object>() : list.Cast<object>().Where(r => Columns.All(c => c.FilterInfo == null || c.FilterInfo.Fits(r))).ToList();
            quiet = true;
            grid.RowCount = rows.Count;
            if (grid.CurrentCell == null && rows.Count > 0 && grid.ColumnCount > 0)
            {
                grid.CurrentCell = grid[0, 0];
            }

            quiet = false;
            foreach (object row in details.Keys.Except(rows).ToList())
            {
                Collapse(row);
            }

            grid.Invalidate();
            LayoutDetails();
            (ParentView as GridView)?.LayoutDetails();
            CheckFocusedRow();
        }

        /// <summary>Reloads the active cell editor's value from the row.</summary>
        public void RefreshEditor(bool updateEditorValue)
        {
            if (updateEditorValue && grid.IsCurrentCellInEditMode)
            {
                grid.RefreshEdit();
                raisedText = postedText = grid.EditingControl?.Text;
            }
        }

        /// <summary>Redraws the focused row.</summary>
        public void UpdateCurrentRow()
        {
            if (FocusedRowHandle >= 0)
            {
                grid.InvalidateRow(FocusedRowHandle);
            }
        }

        /// <summary>Writes the active cell editor's value to the row's property.</summary>
        public void PostEditor()
        {
            Control editor = grid.EditingControl;
            if (editColumn == null || editor == null || editor.Text == postedText)
            {
                return;
            }

            postedText = editor.Text;
            object row = GetRow(grid.CurrentCell.RowIndex);
            PropertyDescriptor property = TypeDescriptor.GetProperties(row)[editColumn.FieldName];
            object value;
            try
            {
                value = property.Converter.ConvertFromString(null, CultureInfo.CurrentCulture, postedText);
            }
            catch (Exception)
            {
                return; // a text that is no value of the property's type is not written
            }

            property.SetValue(row, value);
        }

        /// <summary>Returns what is under a point given in grid control client coordinates.</summary>
        public GridHitInfo CalcHitInfo(Point pt)
        {
            var hi = new GridHitInfo { HitPoint = pt, RowHandle = InvalidRowHandle };
            Point p = grid.Parent == null ? Point.Empty : grid.PointToClient(GridControl.PointToScreen(pt));
            if (grid.Parent == null || !grid.Visible || !grid.ClientRectangle.Contains(p) || DetailAt(pt) != null)
            {
                return hi;
            }

            DataGridView.HitTestInfo t = grid.HitTest(p.X, p.Y);
            hi.RowHandle = t.RowIndex >= 0 ? t.RowIndex : InvalidRowHandle;
            hi.Column = t.ColumnIndex >= 0 ? (GridColumn)grid.Columns[t.ColumnIndex].Tag : null;
            hi.HitTest = t.Type == DataGridViewHitTestType.Cell ? GridHitTest.RowCell
                : t.Type == DataGridViewHitTestType.RowHeader ? GridHitTest.RowIndicator
                : t.Type == DataGridViewHitTestType.ColumnHeader ? GridHitTest.Column
                : GridHitTest.EmptyRow;
            return hi;
        }

        /// <summary>Shows the detail view of a master row, cloned from the level template.</summary>
        public void ExpandMasterRow(int rowHandle)
        {
            object row = GetRow(rowHandle);
            GridLevelNode node = GridControl?.LevelTree.Nodes.FirstOrDefault();
            if (row == null || node == null || IsDetailView || details.ContainsKey(row))
            {
                return;
            }

            var detailList = TypeDescriptor.GetProperties(row)[node.RelationName]?.GetValue(row) as IList;
            details[row] = ((GridView)node.LevelTemplate).CloneDetail(this, row, rowHandle, detailList);
            LayoutDetails();
        }

        /// <summary>Removes the detail view of a master row.</summary>
        public void CollapseMasterRow(int rowHandle)
        {
            object row = GetRow(rowHandle);
            if (row != null && Collapse(row))
            {
                LayoutDetails();
            }
        }

        internal void Attach(GridControl gridControl)
        {
            if (grid.Parent == null)
            {
                GridControl = gridControl;
                BuildGrid();
                grid.BorderStyle = BorderStyle.None;
                grid.Dock = DockStyle.Fill;
                grid.RowHeadersVisible = gridControl.LevelTree.Nodes.Count > 0;
                gridControl.Controls.Add(grid);
                Bind();
            }
        }

        internal void Bind()
        {
            if (grid.Parent != null)
            {
                SetList(GridControl.DataSource as IList);
            }
        }

        internal GridView DetailAt(Point pt) =>
            details.Values.FirstOrDefault(d => d.grid.Visible && d.grid.ClientRectangle.Contains(d.grid.PointToClient(GridControl.PointToScreen(pt))));

        private GridView CloneDetail(GridView master, object row, int rowHandle, IList detailList)
        {
            var d = new GridView
            {
                Name = Name, GridControl = master.GridControl, ParentView = master, SourceView = this, SourceRow = row,
                SourceRowHandle = rowHandle, DetailHeight = DetailHeight, OptionsBehavior = OptionsBehavior,
                OptionsSelection = OptionsSelection, OptionsView = OptionsView,
                FocusedRowChanged = FocusedRowChanged, SelectionChanged = SelectionChanged, KeyDown = KeyDown,
                MouseDown = MouseDown, MouseMove = MouseMove, GotFocus = GotFocus,
            };
            d.Columns.AddRange(Columns.Select(c => c.Clone(d)));
            d.BuildGrid();
            d.grid.BorderStyle = BorderStyle.FixedSingle;
            master.grid.Controls.Add(d.grid);
            d.SetList(detailList);
            return d;
        }

        private bool Collapse(object row)
        {
            if (!details.TryGetValue(row, out GridView d))
            {
                return false;
            }

            details.Remove(row);
            d.SetList(null);
            grid.Controls.Remove(d.grid);
            if (GridControl.FocusedView == d)
            {
                GridControl.SetFocusedView(this);
            }

            // The detail grid may be raising the event that collapses it: dispose of it later.
            if (grid.IsHandleCreated)
            {
                grid.BeginInvoke(new Action(d.grid.Dispose));
            }

            return true;
        }

        private void BuildGrid()
        {
            grid.MultiSelect = OptionsSelection.MultiSelect;
            grid.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            grid.AllowDrop = GridControl.AllowDrop;
            foreach (GridColumn c in Columns)
            {
                c.View = this;
            }

            foreach (GridColumn c in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                DataGridViewColumn column = new DataGridViewColumn(c.ColumnEdit is RepositoryItemComboBox ? new ComboCell() : new DataGridViewTextBoxCell());
                column.Name = c.Name;
                column.HeaderText = c.Caption;
                column.Tag = c;
                column.FillWeight = Math.Max(1, c.Width);
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                grid.Columns.Add(column);
            }
        }

        private void SetList(IList newList)
        {
            if (list is IBindingList old)
            {
                old.ListChanged -= OnListChanged;
            }

            list = newList;
            if (list is IBindingList notifying)
            {
                notifying.ListChanged += OnListChanged;
            }

            RefreshData();
        }

        private void OnListChanged(object sender, ListChangedEventArgs e) => RefreshData();

        private void CheckFocusedRow()
        {
            int focused = FocusedRowHandle;
            object row = GetRow(focused);
            if (focused != lastFocused || row != lastFocusedRow)
            {
                int previous = lastFocused;
                lastFocused = focused;
                lastFocusedRow = row;
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, focused));
            }
        }

        private void LayoutDetails()
        {
            if (grid.Parent == null || grid.RowCount != rows.Count)
            {
                return;
            }

            int rowHeight = grid.RowTemplate.Height;
            for (int i = 0; i < rows.Count; i++)
            {
                details.TryGetValue(rows[i], out GridView d);
                int height = rowHeight + (d == null ? 0 : d.DetailPixelHeight);
                if (grid.Rows[i].Height != height)
                {
                    grid.Rows[i].Height = height;
                    grid.Rows[i].DividerHeight = height - rowHeight;
                }

                if (d != null)
                {
                    d.SourceRowHandle = i;
                    Rectangle r = grid.GetRowDisplayRectangle(i, false);
                    int x = (grid.RowHeadersVisible ? grid.RowHeadersWidth : 0) + 8;
                    d.grid.Visible = r.Height > 0;
                    d.grid.Bounds = new Rectangle(x, r.Top + rowHeight, grid.ContentWidth - x - 2, height - rowHeight - 3);
                }
            }
        }

        private int DetailPixelHeight =>
            Math.Min(DetailHeight, (grid.ColumnHeadersVisible ? grid.ColumnHeadersHeight : 0) + Math.Max(1, rows.Count) * grid.RowTemplate.Height + 6);

        private void ToggleMasterRow(int rowHandle)
        {
            if (details.ContainsKey(rows[rowHandle]))
            {
                CollapseMasterRow(rowHandle);
            }
            else
            {
                ExpandMasterRow(rowHandle);
            }
        }

        private MouseEventArgs ToControl(MouseEventArgs e)
        {
            Point p = GridControl.PointToClient(grid.PointToScreen(e.Location));
            return new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
        }

        private object GetValue(int rowIndex, int columnIndex)
        {
            object row = GetRow(rowIndex);
            string field = ((GridColumn)grid.Columns[columnIndex].Tag).FieldName;
            return row == null ? null : TypeDescriptor.GetProperties(row)[field]?.GetValue(row);
        }

        private bool StartEdit(int rowIndex, int columnIndex)
        {
            var c = (GridColumn)grid.Columns[columnIndex].Tag;
            if (!OptionsBehavior.Editable || c.OptionsColumn.ReadOnly || !c.OptionsColumn.AllowEdit)
            {
                return false;
            }

            editColumn = c;
            raisedText = postedText = Convert.ToString(GetValue(rowIndex, columnIndex), CultureInfo.CurrentCulture);
            leaveRaised = false;
            return true;
        }

        private void OnEditorTextChanged(object sender, EventArgs e)
        {
            string text = ((Control)sender).Text;
            if (editColumn != null && text != raisedText)
            {
                raisedText = text;
                editColumn.ColumnEdit?.RaiseEditValueChanged(sender);
            }
        }

        private void OnEditorLeave(object sender, EventArgs e)
        {
            if (editColumn != null && !leaveRaised)
            {
                leaveRaised = true;
                editColumn.ColumnEdit?.RaiseLeave(sender);
            }

            PostEditor();
        }

        /// <summary>The DataGridView that shows a view's rows and raises the view's events.</summary>
        private sealed class Grid : DataGridView
        {
            private readonly GridView view;
            private int pendingRow = -1;

            internal Grid(GridView view)
            {
                this.view = view;
                VirtualMode = true;
                AllowUserToAddRows = false;
                AllowUserToDeleteRows = false;
                AllowUserToResizeRows = false;
                SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                RowHeadersVisible = false;
                RowHeadersWidth = 24;
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                ScrollBars = ScrollBars.Vertical;
                BackgroundColor = SystemColors.Window;
                ShowFocus(false);
            }

            internal int ContentWidth => ClientSize.Width - (VerticalScrollBar.Visible ? VerticalScrollBar.Width : 0);

            protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
            {
                base.OnCellValueNeeded(e);
                e.Value = view.GetValue(e.RowIndex, e.ColumnIndex);
            }

            protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e)
            {
                base.OnCellValuePushed(e);
                view.OnEditorLeave(EditingControl, e);
            }

            protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
            {
                base.OnCellBeginEdit(e);
                e.Cancel = !view.StartEdit(e.RowIndex, e.ColumnIndex);
            }

            protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
            {
                base.OnEditingControlShowing(e);
                if (e.Control is ComboEditor box && view.editColumn?.ColumnEdit is RepositoryItemComboBox item)
                {
                    box.Items.Clear();
                    box.Items.AddRange(item.Items.ToArray());
                    box.SelectedItem = view.raisedText;
                }

                e.Control.TextChanged -= view.OnEditorTextChanged;
                e.Control.TextChanged += view.OnEditorTextChanged;
                e.Control.Leave -= view.OnEditorLeave;
                e.Control.Leave += view.OnEditorLeave;
                e.Control.LocationChanged -= KeepEditorInRow;
                e.Control.LocationChanged += KeepEditorInRow;
                KeepEditorInRow(e.Control, e);
            }

            /// <summary>Keeps the cell editor in the row's own line, above an expanded row's detail.</summary>
            private void KeepEditorInRow(object sender, EventArgs e)
            {
                var editor = (Control)sender;
                int top = CurrentCell == null ? editor.Top : GetRowDisplayRectangle(CurrentCell.RowIndex, false).Top + (RowTemplate.Height - editor.Height) / 2;
                if (editor.Top != top)
                {
                    editor.Top = top;
                }
            }

            protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
            {
                base.OnCellEndEdit(e);
                view.editColumn = null;
            }

            protected override void OnCellClick(DataGridViewCellEventArgs e)
            {
                base.OnCellClick(e);
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && !IsCurrentCellInEditMode)
                {
                    BeginEdit(true);
                }
            }

            protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
            {
                e.ThrowException = false;
            }

            protected override void OnCurrentCellChanged(EventArgs e)
            {
                base.OnCurrentCellChanged(e);
                if (!view.quiet)
                {
                    view.CheckFocusedRow();
                }
            }

            protected override void OnSelectionChanged(EventArgs e)
            {
                base.OnSelectionChanged(e);
                if (!view.quiet)
                {
                    view.SelectionChanged?.Invoke(view, new SelectionChangedEventArgs());
                }
            }

            protected override void OnGotFocus(EventArgs e)
            {
                base.OnGotFocus(e);
                ShowFocus(true);
                view.GridControl.SetFocusedView(view);
                view.GotFocus?.Invoke(view, e);
            }

            protected override void OnLostFocus(EventArgs e)
            {
                base.OnLostFocus(e);
                if (!IsCurrentCellInEditMode)
                {
                    ShowFocus(false);
                }
            }

            private void ShowFocus(bool focused)
            {
                DefaultCellStyle.SelectionBackColor = focused ? SystemColors.Highlight : SystemColors.ControlLight;
                DefaultCellStyle.SelectionForeColor = focused ? SystemColors.HighlightText : SystemColors.ControlText;
                Invalidate();
            }

            protected override bool ProcessDialogKey(Keys keyData)
            {
                if (keyData != Keys.Escape || !IsCurrentCellInEditMode)
                {
                    return base.ProcessDialogKey(keyData);
                }

                view.editColumn = null; // Escape closes the cell editor without posting and keeps the focus
                EndEdit();
                Focus();
                return true;
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
                view.KeyDown?.Invoke(view, e);
                if (!e.Handled)
                {
                    base.OnKeyDown(e);
                }
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                HitTestInfo hit = HitTest(e.X, e.Y);
                pendingRow = -1;
                view.GridControl.ToolTipController?.Hide(view.GridControl);
                if (!Focused)
                {
                    Focus();
                }

                view.MouseDown?.Invoke(view, view.ToControl(e));
                if (e.Button != MouseButtons.Left)
                {
                    return; // like the grid: other buttons leave the selection to the handlers
                }

                if (hit.Type == DataGridViewHitTestType.RowHeader && RowHeadersVisible && e.Y - GetRowDisplayRectangle(hit.RowIndex, false).Top < RowTemplate.Height)
                {
                    view.ToggleMasterRow(hit.RowIndex);
                }

                if (ModifierKeys == Keys.None && hit.RowIndex >= 0 && SelectedRows.Count > 1 && Rows[hit.RowIndex].Selected)
                {
                    pendingRow = hit.RowIndex; // a press in a multi-selection keeps it, so it can be dragged
                    return;
                }

                base.OnMouseDown(e);
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                if (pendingRow < 0 || e.Button != MouseButtons.Left)
                {
                    base.OnMouseUp(e);
                    return;
                }

                int row = pendingRow;
                pendingRow = -1;
                if (row < RowCount)
                {
                    CurrentCell = this[0, row];
                    ClearSelection();
                    Rows[row].Selected = true;
                }
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                MouseEventArgs c = view.ToControl(e);
                GridControl gridControl = view.GridControl;
                view.MouseMove?.Invoke(view, c);
                gridControl.RaiseMouseMove(c);
                if (Parent == null || (e.Button & ~MouseButtons) != 0)
                {
                    return; // collapsed, or a drag and drop took the pressed button
                }

                gridControl.ToolTipController?.MouseMoved(gridControl, c.Location);
                base.OnMouseMove(e);
            }

            protected override void OnMouseLeave(EventArgs e)
            {
                base.OnMouseLeave(e);
                view.GridControl.ToolTipController?.Hide(view.GridControl);
            }

            protected override void OnDragEnter(DragEventArgs e) => view.GridControl.RaiseDragOver(e);

            protected override void OnDragOver(DragEventArgs e) => view.GridControl.RaiseDragOver(e);

            protected override void OnDragDrop(DragEventArgs e) => view.GridControl.RaiseDragDrop(e);

            protected override void OnScroll(ScrollEventArgs e)
            {
                base.OnScroll(e);
                view.LayoutDetails();
            }

            protected override void OnSizeChanged(EventArgs e)
            {
                base.OnSizeChanged(e);
                view.LayoutDetails();
            }

            protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
            {
                base.OnCellPainting(e);
                if (e.ColumnIndex >= 0 || e.RowIndex < 0 || e.RowIndex >= view.rows.Count)
                {
                    return;
                }

                // The row header of a master row shows its expand button.
                e.PaintBackground(e.ClipBounds, false);
                var box = new Rectangle(e.CellBounds.Left + (e.CellBounds.Width - 9) / 2, e.CellBounds.Top + (RowTemplate.Height - 9) / 2, 8, 8);
                e.Graphics.FillRectangle(Brushes.White, box);
                e.Graphics.DrawRectangle(Pens.DimGray, box);
                e.Graphics.DrawLine(Pens.Black, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
                if (!view.details.ContainsKey(view.rows[e.RowIndex]))
                {
                    e.Graphics.DrawLine(Pens.Black, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
                }

                e.Handled = true;
            }
        }
    }

    /// <summary>A text cell edited with a drop-down list (<see cref="ComboEditor"/>).</summary>
    internal sealed class ComboCell : DataGridViewTextBoxCell
    {
        public override Type EditType => typeof(ComboEditor);

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // The view fills the list when the editor shows.
        }
    }

    /// <summary>The drop-down list cell editor of a <see cref="RepositoryItemComboBox"/>.</summary>
    internal sealed class ComboEditor : ComboBox, IDataGridViewEditingControl
    {
        public ComboEditor()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public DataGridView EditingControlDataGridView { get; set; }

        public object EditingControlFormattedValue
        {
            get { return Text; }
            set { SelectedItem = value; }
        }

        public int EditingControlRowIndex { get; set; }

        public bool EditingControlValueChanged { get; set; }

        public Cursor EditingPanelCursor => Cursors.Default;

        public bool RepositionEditingControlOnValueChange => false;

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle) => Font = dataGridViewCellStyle.Font;

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey) =>
            DroppedDown || keyData == Keys.Up || keyData == Keys.Down || !dataGridViewWantsInputKey;

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context) => Text;

        public void PrepareEditingControlForEdit(bool selectAll) => Focus();

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            OnTextChanged(e); // the list does not raise TextChanged itself when the item changes
            EditingControlValueChanged = true;
            (Parent as DataGridView)?.NotifyCurrentCellDirty(true);
        }
    }

    /// <summary>Behaviour options of a view.</summary>
    public class GridOptionsBehavior
    {
        /// <summary>Gets or sets whether cells can be edited.</summary>
        public bool Editable { get; set; } = true;

        /// <summary>Designer only.</summary>
        public bool AutoPopulateColumns { get; set; } = true;
    }

    /// <summary>Selection options of a view.</summary>
    public class GridOptionsSelection
    {
        /// <summary>Gets or sets whether several rows can be selected.</summary>
        public bool MultiSelect { get; set; }

        /// <summary>Designer only.</summary>
        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }

    /// <summary>Display options of a view; only <see cref="ShowColumnHeaders"/> is used, the rest is designer only.</summary>
    public class GridOptionsView
    {
        /// <summary>Gets or sets whether column headers are shown.</summary>
        public bool ShowColumnHeaders { get; set; } = true;

        // Designer only:
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowDetailButtons { get; set; } = true;
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
    }

    /// <summary>Customization options of a view (designer only).</summary>
    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowColumnResizing { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }

    /// <summary>Detail options of a view (designer only).</summary>
    public class GridOptionsDetail
    {
        public bool EnableMasterViewMode { get; set; } = true;
        public bool ShowDetailTabs { get; set; } = true;
    }

    /// <summary>Filter options of a view (designer only).</summary>
    public class GridOptionsFilter
    {
        public bool AllowColumnMRUFilterList { get; set; } = true;
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowMRUFilterList { get; set; } = true;
    }

    /// <summary>Menu options of a view (designer only).</summary>
    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
    }
}
