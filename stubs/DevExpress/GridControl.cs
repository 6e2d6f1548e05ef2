// Stand-in for DevExpress (XtraGrid), written for this project: only the members that the
// Runnable Mapping Editor calls, built on WinForms DataGridView.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// A grid control. Its <see cref="MainView"/> shows the rows of <see cref="DataSource"/> in a
    /// DataGridView that fills the control; expanded master rows show their detail views.
    /// </summary>
    public class GridControl : Control, ISupportInitialize
    {
        private object dataSource;
        private BaseView focusedView;

        /// <summary>Gets or sets the data source (an <see cref="System.Collections.IList"/>, e.g. a BindingSource).</summary>
        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; (MainView as GridView)?.Bind(); }
        }

        /// <summary>Gets or sets the view that shows the top level rows.</summary>
        public BaseView MainView { get; set; }

        /// <summary>Gets the level tree; its first node defines the detail views of master rows.</summary>
        public GridLevelTree LevelTree { get; } = new GridLevelTree();

        /// <summary>Gets or sets the controller asked for tooltips while the mouse hovers over the grid.</summary>
        public ToolTipController ToolTipController { get; set; }

        // Designer only:
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public bool ShowOnlyPredefinedDetails { get; set; }

        /// <summary>Gets the view that had the focus last (the main view at first).</summary>
        public BaseView FocusedView => focusedView ?? MainView;

        /// <summary>Occurs when <see cref="FocusedView"/> changes.</summary>
        public event ViewFocusEventHandler FocusedViewChanged;

        /// <summary>Returns the view under the point (client coordinates): a detail view when over one.</summary>
        public BaseView GetViewAt(Point point)
        {
            var main = MainView as GridView;
            return (BaseView)main?.DetailAt(point) ?? main;
        }

        internal void SetFocusedView(BaseView view)
        {
            bool changed = view != FocusedView;
            focusedView = view;
            if (changed)
            {
                FocusedViewChanged?.Invoke(this, new ViewFocusEventArgs());
            }
        }

        internal void RaiseMouseMove(MouseEventArgs e) => OnMouseMove(e);

        internal void RaiseDragOver(DragEventArgs e) => OnDragOver(e);

        internal void RaiseDragDrop(DragEventArgs e) => OnDragDrop(e);

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit() => (MainView as GridView)?.Attach(this);
    }

    /// <summary>The level tree of a grid control.</summary>
    public class GridLevelTree
    {
        /// <summary>Gets the level nodes.</summary>
        public List<GridLevelNode> Nodes { get; } = new List<GridLevelNode>();
    }

    /// <summary>A detail level: the template view and the property of a master row that holds the detail list.</summary>
    public class GridLevelNode
    {
        /// <summary>Gets or sets the view that detail views are cloned from.</summary>
        public BaseView LevelTemplate { get; set; }

        /// <summary>Gets or sets the name of the master row's list property.</summary>
        public string RelationName { get; set; }
    }

    /// <summary>Handles <see cref="GridControl.FocusedViewChanged"/>.</summary>
    public delegate void ViewFocusEventHandler(object sender, ViewFocusEventArgs e);

    /// <summary>Data of <see cref="GridControl.FocusedViewChanged"/>.</summary>
    public class ViewFocusEventArgs : EventArgs
    {
    }

    /// <summary>How a column is filtered (designer only).</summary>
    public enum ColumnFilterMode
    {
        Value,
        DisplayText
    }

    /// <summary>How a column is sorted (designer only).</summary>
    public enum ColumnSortMode
    {
        Default,
        Value
    }
}
