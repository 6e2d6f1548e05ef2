// Stand-in for DevExpress (XtraEditors and Utils), written for this project: only the members
// that the Runnable Mapping Editor calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>An in-place editor of grid cells, set as a column's ColumnEdit.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        // Designer only:
        public bool AutoHeight { get; set; } = true;
        public bool AllowFocused { get; set; } = true;
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();

        /// <summary>Occurs when the user changes the value in the cell editor.</summary>
        public event EventHandler EditValueChanged;

        /// <summary>Occurs when the cell editor is left.</summary>
        public event EventHandler Leave;

        internal void RaiseEditValueChanged(object editor) => EditValueChanged?.Invoke(editor, EventArgs.Empty);

        internal void RaiseLeave(object editor) => Leave?.Invoke(editor, EventArgs.Empty);

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>A text box cell editor.</summary>
    public class RepositoryItemTextEdit : RepositoryItem
    {
    }

    /// <summary>A drop-down list cell editor.</summary>
    public class RepositoryItemComboBox : RepositoryItem
    {
        /// <summary>Gets the items of the drop-down list.</summary>
        public List<object> Items { get; } = new List<object>();

        // Designer only (the editor is always a drop-down list):
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public TextEditStyles TextEditStyle { get; set; }
        public bool AutoComplete { get; set; } = true;
    }
}

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>An editor button (designer only).</summary>
    public class EditorButton
    {
        /// <summary>Initializes a button of the given kind.</summary>
        public EditorButton(ButtonPredefines kind)
        {
        }
    }

    /// <summary>Kinds of editor buttons.</summary>
    public enum ButtonPredefines
    {
        Combo
    }

    /// <summary>Text editing styles.</summary>
    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>A split container: a WinForms <see cref="SplitContainer"/>.</summary>
    public class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        /// <summary>Gets or sets the splitter's distance from the left.</summary>
        public int SplitterPosition
        {
            get { return SplitterDistance; }
            set { SplitterDistance = value; }
        }

        /// <summary>Gets the splitter's bounds.</summary>
        public Rectangle SplitterBounds => SplitterRectangle;

        /// <summary>Gets or sets the panel that keeps its size on resizing.</summary>
        public new SplitFixedPanel FixedPanel
        {
            get { return (SplitFixedPanel)base.FixedPanel; }
            set { base.FixedPanel = (FixedPanel)value; }
        }

        /// <summary>Gets the look and feel settings (designer only).</summary>
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>The panel of a split container that keeps its size.</summary>
    public enum SplitFixedPanel
    {
        None,
        Panel1,
        Panel2
    }
}

namespace DevExpress.Utils
{
    /// <summary>Look and feel settings (designer only).</summary>
    public class UserLookAndFeel
    {
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public bool UseWindowsXPTheme { get; set; }
    }

    /// <summary>A value format (designer only).</summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
    }

    /// <summary>Kinds of value formats.</summary>
    public enum FormatType
    {
        None,
        Numeric
    }
}
