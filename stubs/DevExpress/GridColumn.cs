// Stand-in for DevExpress (XtraGrid columns), written for this project: only the members that
// the Runnable Mapping Editor calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>A column of a grid view, bound to the row property <see cref="FieldName"/>.</summary>
    public class GridColumn
    {
        private ColumnFilterInfo filterInfo;

        internal GridView View;

        /// <summary>Gets or sets the column name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the header text.</summary>
        public string Caption { get; set; }

        /// <summary>Gets or sets the name of the row property shown in the column.</summary>
        public string FieldName { get; set; }

        /// <summary>Gets or sets whether the column is shown.</summary>
        public bool Visible { get; set; }

        /// <summary>Gets or sets the position among the shown columns.</summary>
        public int VisibleIndex { get; set; } = -1;

        /// <summary>Gets or sets the width; the shown columns share the view's width in this proportion.</summary>
        public int Width { get; set; } = 75;

        /// <summary>Gets or sets the in-place editor of the column's cells.</summary>
        public RepositoryItem ColumnEdit { get; set; }

        /// <summary>Gets the column options.</summary>
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();

        // Designer only:
        public int MaxWidth { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public ColumnFilterMode FilterMode { get; set; }
        public ColumnSortMode SortMode { get; set; }
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();

        /// <summary>Gets or sets the filter: the view shows only the rows that fit it.</summary>
        public ColumnFilterInfo FilterInfo
        {
            get { return filterInfo; }
            set { filterInfo = value; View?.RefreshData(); }
        }

        internal GridColumn Clone(GridView view)
        {
            var c = (GridColumn)MemberwiseClone();
            c.View = view;
            return c;
        }
    }

    /// <summary>The columns of a view.</summary>
    public class GridColumnCollection : List<GridColumn>
    {
        /// <summary>Returns the column with the given <see cref="GridColumn.Name"/>, or null.</summary>
        public GridColumn ColumnByName(string columnName) => Find(c => c.Name == columnName);
    }

    /// <summary>A column filter of the form "Field = value".</summary>
    public class ColumnFilterInfo
    {
        private readonly string field;
        private readonly string value;

        /// <summary>Initializes a filter from a string "Field = value" (the field may be in brackets, the value in quotes).</summary>
        public ColumnFilterInfo(string filterString)
        {
            string[] parts = filterString.Split(new[] { '=' }, 2);
            field = parts[0].Trim().Trim('[', ']');
            value = parts[1].Trim().Trim('\'');
        }

        internal bool Fits(object row)
        {
            object v = TypeDescriptor.GetProperties(row)[field]?.GetValue(row);
            return string.Equals(Convert.ToString(v, CultureInfo.InvariantCulture), value, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>Editing options of a column.</summary>
    public class OptionsColumn
    {
        /// <summary>Gets or sets whether the cells are read-only.</summary>
        public bool ReadOnly { get; set; }

        /// <summary>Gets or sets whether the cells can be edited.</summary>
        public bool AllowEdit { get; set; } = true;

        // Designer only:
        public bool AllowIncrementalSearch { get; set; } = true;
    }

    /// <summary>Filter options of a column (designer only).</summary>
    public class OptionsColumnFilter
    {
        public bool AllowAutoFilter { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
    }
}
